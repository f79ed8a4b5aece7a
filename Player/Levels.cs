/*
 * Stands in for the game's scenes. Kept makes the objects that outlive level loads, and Build
 * makes each level's named objects with the components and inspector values its scripts look up.
 * Engine.Build wraps both, so every Awake runs only after all of a level's objects exist. Shown,
 * Text, Hidden and Button add a 10x10x1 renderer, a text mesh, a disabled renderer or a collider
 * to a plain object. Prefab makes placeholders outside the scene for scripts to copy.
 */
using UnityEngine;

/// <summary>
/// The levels' objects, as the engine's scenes would hold them: the objects the scripts look up by
/// name with the components they get, and plain inspector values. No game logic.
/// </summary>
public static class Levels
{
	/// <summary>
	/// Device.Load rejects any name not in this list before loading, so a level added to Build also
	/// needs its name here.
	/// </summary>
	public static readonly string[] Names = { "Title", "MainMenu", "Game", "SaveMe", "CrashReport", "Upgrades", "Achievements", "Exit", "WarpZone" };

	// Made once before the first level and kept across loads.
	public static void Kept ()
	{
		// GameStats carries both Stats and ReviewDialogPopup, so a script that finds it by name
		// can reach either one.
		GameObject gameStats = Object ("GameStats");
		gameStats.AddComponent<Stats> ();
		gameStats.AddComponent<ReviewDialogPopup> ();
		Object ("GoogleBilling").AddComponent<GoogleBilling> ();
		Object ("GooglePlayService").AddComponent<GooglePlayService> ();
		Object ("RevMob").AddComponent<RevMobStart> ();
		// Device.Start calls Kept right after Engine.Reset empties the scene, so this marks only
		// the four objects made above, which level loads then leave in place.
		foreach (GameObject kept in Engine.Scene)
			GameObject.DontDestroyOnLoad (kept);
	}

	/// <summary>
	/// Every level gets a Main Camera and an Analytics object first. A name with no case below gets
	/// only those two.
	/// </summary>
	public static void Build (string level)
	{
		Object ("Main Camera").AddComponent<Camera> ();
		Object ("Analytics").AddComponent<AnalyticsScript> ();
		switch (level) {
		case "Title":
			Ship (-500);
			Object ("TitleScreen").AddComponent<TitleScreen> ().ShipPositionPause = new Vector3 (-60, 0, 0);
			break;
		case "MainMenu":
			Object ("MainMenu").AddComponent<RemoveAdsButtons> ();
			Shown ("RemoveAdsDialog");
			Button ("RemoveAdsDialogYes");
			Button ("RemoveAdsDialogNo");
			Shown ("ReviewDialog");
			Button ("ReviewDialogYes");
			Button ("ReviewDialogNo");
			break;
		case "Game":
		// SaveMe is the Game level plus a SaveMeScreen button. Its cost text and Skip button are
		// parented to that screen, so when Engine.Remove removes the screen it removes them first.
		case "SaveMe":
			Game ();
			if (level == "SaveMe") {
				GameObject screen = Button ("SaveMeScreen");
				screen.AddComponent<SaveMeScreen> ();
				Text ("SaveMeCost").transform.parent = screen.transform;
				Button ("Skip").transform.parent = screen.transform;
			}
			break;
		case "CrashReport":
			Object ("CrashReport").AddComponent<CrashScreen> ();
			Object ("CrashIcon").AddComponent<GUITexture> ();
			Text ("CoinsValue");
			Text ("DistanceValue");
			Text ("LifetimeCoinsValue");
			Text ("LifetimeDistanceValue");
			Shown ("RemoveAdsDialog");
			Button ("RemoveAdsDialogYes");
			Button ("RemoveAdsDialogNo");
			Button ("PlayAgain");
			Button ("MainMenu");
			break;
		case "Upgrades":
			UpgradesScreen upgrades = Object ("Upgrades").AddComponent<UpgradesScreen> ();
			upgrades.FirstDiamondX = -40;
			upgrades.SecondDiamondX = -20;
			upgrades.ThirdDiamondX = 0;
			upgrades.FourthDiamondX = 20;
			upgrades.FifthDiamondX = 40;
			upgrades.ShieldDiamondY = 45;
			upgrades.BoostDiamondY = 15;
			upgrades.MagnetDiamondY = -15;
			upgrades.GemDiamondY = -45;
			upgrades.FilledDiamond = Prefab ("FilledDiamond");
			upgrades.NotFilledDiamond = Prefab ("NotFilledDiamond");
			// CoinsValue here is a GUIText with no renderer, unlike the value texts made by Text,
			// which have a TextMesh and a renderer.
			Object ("CoinsValue").AddComponent<GUIText> ();
			Text ("ShieldDurationValue");
			Text ("BoostDurationValue");
			Text ("MagnetDurationValue");
			Text ("GemDistanceValue");
			Button ("ShieldUpgrade");
			Button ("BoostUpgrade");
			Button ("MagnetUpgrade");
			Button ("GemUpgrade");
			break;
		case "Achievements":
			Achievements list = Object ("Achievements").AddComponent<Achievements> ();
			list.AchievedColor = new Color (0, 1, 0, 1);
			list.UnachivedColor = new Color (0.5f, 0.5f, 0.5f, 1);
			list.achievementTitleStyle = new GUIStyle ();
			list.achievementStyle = new GUIStyle ();
			list.headingBackground = new GUIStyle ();
			list.rowSize = new Vector2 (600, 65);
			Button ("Back");
			break;
		case "Exit":
			GameObject exit = Object ("Exit");
			exit.AddComponent<GUITexture> ();
			exit.AddComponent<ExitScript> ();
			break;
		case "WarpZone":
			Ship (-300);
			Text ("WarpZoneText").text = "Warp Zone";
			GameObject warp = Object ("WarpZone");
			warp.AddComponent<AudioSource> ();
			WarpZone zone = warp.AddComponent<WarpZone> ();
			zone.Coin = Prefab ("Coin");
			zone.Coin.AddComponent<CoinRotation> ();
			zone.WormHoleExit = Prefab ("WormHoleExit");
			zone.WormHoleExit.AddComponent<WormHoleMovement> ();
			break;
		}
	}

	/// <summary>
	/// Shared by Game and SaveMe: the ship at x -300, MainGame with its audio source and clips, the
	/// HUD texts, PausedUI, the hidden One, Two and Three objects, and an ObjectGenerator holding
	/// placeholder prefabs for its spawn fields.
	/// </summary>
	static void Game ()
	{
		Ship (-300);
		GameObject game = Object ("Game");
		game.AddComponent<AudioSource> ();
		MainGame main = game.AddComponent<MainGame> ();
		main.ShipRunningSound = new AudioClip ();
		main.ShieldUpSound = new AudioClip ();
		Object ("CoinsValue").AddComponent<GUIText> ();
		Object ("MilesValue").AddComponent<GUIText> ();
		Text ("Speed");
		Text ("AstronautCounter").gameObject.AddComponent<AstronautCounterUI> ();
		Button ("PauseButton");
		Shown ("PausedUI");
		Hidden ("One");
		Hidden ("Two");
		Hidden ("Three");

		ObjectGenerator generator = Object ("ObjectGenerator").AddComponent<ObjectGenerator> ();
		generator.Coin = Prefab ("Coin");
		generator.Coin.AddComponent<CoinRotation> ();
		generator.Amethyst = Prefab ("Amethyst");
		generator.Emerald = Prefab ("Emerald");
		generator.Sapphire = Prefab ("Sapphire");
		generator.Ruby = Prefab ("Ruby");
		generator.Diamond = Prefab ("Diamond");
		generator.Astronaut = Prefab ("Astronaut");
		// Fills the generator's existing Asteroids array in place, naming entries Asteroid1
		// upward. The array's length comes from ObjectGenerator, not from here.
		for (int i = 0; i < generator.Asteroids.Length; i++)
			generator.Asteroids [i] = Prefab ("Asteroid" + (i + 1));
		generator.BlackHole = Prefab ("BlackHole");
		generator.PowerUps = new GameObject[] { Prefab ("ShieldPowerUp"), Prefab ("BoostPowerUp"), Prefab ("MagnetPowerUp") };
		generator.Satellite = Prefab ("Satellite");
	}

	/// <summary>
	/// A new GameObject joins Engine.Scene, as Engine.Prefab's removal of it from the scene shows.
	/// Every level object is made this way.
	/// </summary>
	static GameObject Object (string name)
	{
		return new GameObject (name);
	}

	static void Ship (float x)
	{
		Object ("SpaceFighter").transform.position = new Vector3 (x, 0, 0);
	}

	static TextMesh Text (string name)
	{
		GameObject text = Shown (name);
		return text.AddComponent<TextMesh> ();
	}

	/// <summary>
	/// The enabled renderer is what Device's look reads: the object is reported as shown until
	/// something disables it.
	/// </summary>
	static GameObject Shown (string name)
	{
		GameObject shown = Object (name);
		shown.AddComponent<Renderer> ().size = new Vector3 (10, 10, 1);
		return shown;
	}

	/// <summary>
	/// A disabled renderer makes look report the object as "(hidden)".
	/// </summary>
	static void Hidden (string name)
	{
		Shown (name).renderer.enabled = false;
	}

	static GameObject Button (string name)
	{
		GameObject button = Shown (name);
		button.AddComponent<Collider> ();
		return button;
	}

	// A blank placeholder of the art, kept out of the level.
	static GameObject Prefab (string name)
	{
		// Gets the same 10x10x1 renderer as Shown, so placeholders match level objects in size.
		GameObject prefab = Engine.Prefab (name);
		prefab.AddComponent<Renderer> ().size = new Vector3 (10, 10, 1);
		return prefab;
	}
}
