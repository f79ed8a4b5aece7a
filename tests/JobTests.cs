/*
 * Each test starts a scene with Play.Start, feeding it scripted steps such as waits, taps, GUI
 * button presses, keys, swipes and level loads, and goes on with Play.Do. Results are read from
 * the Stats object that Play.Start returns, from labels and objects in Engine.Scene, from the
 * GUI.drawn record, from printed console lines and from the saved prefs text. Purchases go through
 * the billing stub, where only an earlier IabPlugin.Pay lets one purchase through; that paid set
 * is static, so it outlives a new Play.Start in the same run. One test catches the analytics POST
 * that WWW sends by routing HttpClient through a local listener acting as proxy.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Threading.Tasks;
using com.mitario.plugins.googlebilling;
using MitaRio.Common;
using MitaRio.Common.External.Messaging;
using MitaRio.Common.External.Messaging.External;
using MitaRio.GameModels;
using UnityEngine;
using Xunit;
using GameDevice = MitaRio.GameModels.Device;
using HandlerMessage = MitaRio.ExceptionHandler.Client.Models.Message;

/// <summary>
/// One test a job of ../shared/DESIGN.md, in its order.
/// </summary>
public class JobTests
{
	[Fact]
	public void TitleShowsTheAdAtTheShipsPauseAndGoesToTheMainMenu ()
	{
		Stats stats = Play.Start ("Title", "wait 3");

		Assert.Equal ("MainMenu", Play.Level);
		Assert.Equal (300f, stats.CurrentSpeed);
		Assert.Equal (1, Play.Printed ("RevMob fullscreen ad shown."));
	}

	[Fact]
	public void RunGrowsTheDistanceBySpeedAndShowsTheLabels ()
	{
		Stats stats = Play.Start ("Game", "wait 3");

		// The intro to x -75 takes 33 frames, then 118 frames at speed 100.
		Assert.Equal (23.6f, stats.CurrentMilesTraveled, 2);
		// 23.6 miles shows as 24, so the label rounds rather than cuts off the fraction.
		Assert.Equal ("24 M", Play.Text ("MilesValue"));
		Assert.Equal ("0 Coins", Play.Text ("CoinsValue"));
		Assert.Equal ("100", Play.Text ("Speed"));
		Assert.Equal ("x 0", Play.Text ("AstronautCounter"));

		// With the boost on, the speed label reads 200 and one more second adds 20 miles (23.6 to
		// 43.6).
		stats.IsBoost = true;
		Play.Do ("wait 1");
		Assert.Equal (43.6f, stats.CurrentMilesTraveled, 2);
		Assert.Equal ("200", Play.Text ("Speed"));
	}

	[Fact]
	public void PauseShowsThePausedScreenAndASecondPressCountsDown ()
	{
		Stats stats = Play.Start ("Game", "wait 1");
		// The finger rests on the button for some frames before it lifts: one press.
		Input.pointedObject = GameObject.Find ("PauseButton");
		Input.mouseHeld = true;
		Play.Do ("wait 0.1", "tap PauseButton");
		// Read after the tap, so it excludes any distance covered during the press frames; it must
		// stay the same through a paused second.
		float miles = stats.CurrentMilesTraveled;
		Play.Do ("wait 1");
		Assert.True (stats.IsPaused);
		Assert.True (Play.Shown ("PausedUI"));
		Assert.Equal (miles, stats.CurrentMilesTraveled);

		// The second tap hides the paused screen and starts the countdown: Two shows after 1.1 s,
		// One after another 1 s, and the game runs again after 1.1 s more.
		Play.Do ("tap PauseButton");
		Assert.False (Play.Shown ("PausedUI"));
		Assert.True (Play.Shown ("Three"));
		Play.Do ("wait 1.1");
		Assert.True (Play.Shown ("Two"));
		Play.Do ("wait 1");
		Assert.True (Play.Shown ("One"));
		Play.Do ("wait 1.1");
		Assert.False (stats.IsPaused);
		Assert.False (Play.Shown ("One"));

		Play.Do ("key Escape");
		Assert.True (stats.IsPaused);
	}

	[Fact]
	public void ADayPlayedAfterTheLastCountedOneRaisesTheStreakToCommitment ()
	{
		Stats stats = Play.Start ("Game");
		// A last play 1.5 days ago counts as a following day, raising the streak from 30 to 31,
		// which earns the commitment achievement.
		stats.LastPlayedDate = DateTime.Now.AddDays (-1.5);
		stats.ConsecutiveDaysPlayed = 30;

		Play.Do ("wait 0.02");

		Assert.Equal (31, stats.ConsecutiveDaysPlayed);
		Assert.True (stats.AchievedCommittment);
	}

	[Fact]
	public void SpawnsCoinRowsAsteroidsPowerUpsSatellitesAndAstronauts ()
	{
		Play.Start ("Game", "wait 2.1");
		// After 2.1 s one row of 10 coins and one asteroid are out; a further 60 s brings two
		// power-ups of any kind, one satellite and one astronaut.
		Assert.Equal (10, Play.Count ("Coin(Clone)"));
		Assert.Equal (1, Engine.Scene.Count (g => g.name.StartsWith ("Asteroid")));

		Play.Do ("wait 60");
		Assert.Equal (2, Engine.Scene.Count (g => g.name.EndsWith ("PowerUp(Clone)")));
		Assert.Equal (1, Play.Count ("Satellite(Clone)"));
		Assert.Equal (1, Play.Count ("Astronaut(Clone)"));
	}

	[Fact]
	public void ABlackHoleComesWhereTheLastMovedCoinsRowIsAtTheEdge ()
	{
		Play.Start ("Game");
		// Interval 0 lets a black hole come as soon as a row meets the edge condition; the loop
		// waits at most 60 × 2 s and stops at the first one.
		Play.Find<ObjectGenerator> ("ObjectGenerator").BlackHoleInterval = 0;

		// Rows come at random heights, a quarter of them at 60 or -60.
		for (int i = 0; i < 60 && Play.Count ("BlackHole(Clone)") == 0; i++)
			Play.Do ("wait 2");

		float y = GameObject.Find ("BlackHole(Clone)").transform.position.y;
		// It must sit at 60 or -60, and the warp exit is on top exactly when it sits at 60.
		Assert.Equal (60f, Math.Abs (y));
		Assert.Equal (y == 60f, Play.Stats.IsWarpZoneExitOnTop);
	}

	[Fact]
	public void WarpZoneFadesItsTextThenOpensExitsAndANewPairOnceTheShipPasses ()
	{
		Stats stats = Play.Start ("WarpZone");
		// Speed and exit side are fixed so the timing and the correct exit are known in advance.
		stats.CurrentSpeed = 100;
		stats.IsWarpZoneExitOnTop = true;

		Play.Do ("wait 6");
		// After 6 s ten coins are out, the WarpZoneText has lost its TextMesh, and no exits exist
		// yet.
		Assert.Equal (10, Play.Count ("Coin(Clone)"));
		Assert.Null (GameObject.Find ("WarpZoneText").GetComponent<TextMesh> ());
		Assert.Equal (0, Play.Count ("WormHoleExit(Clone)"));

		Play.Do ("wait 20");
		GameObject[] exits = Engine.Scene.Where (g => g.name == "WormHoleExit(Clone)").ToArray ();
		Assert.Equal (2, exits.Length);
		// Sorted from highest down, the top exit is the correct one, matching IsWarpZoneExitOnTop.
		Assert.Equal (new[] { true, false }, exits.OrderByDescending (e => e.transform.position.y).Select (e => e.GetComponent<WormHoleMovement> ().CorrectExit));

		// At speed 100 the exits close in 10 a second, 330 to the ship.
		Play.Do ("wait 35");
		// 330 at 10 a second takes 33 s, so 35 s covers it; the first pair is still in the scene
		// alongside the new one, giving 4.
		Assert.Equal (4, Play.Count ("WormHoleExit(Clone)"));
	}

	[Fact]
	public void SaveMeWithTooFewAstronautsPromptsAndAPaidPackLetsTheRunGoOn ()
	{
		Stats stats = Play.Start ("SaveMe", "tap SaveMeScreen", "wait 0.02");
		// The text is matched exactly as GUI.Box records it, quotes included.
		Assert.Contains ("box \"You need 3 more astronauts to continue, purchase 5 more?\"", GUI.drawn);

		// Pay lets one purchase of this SKU through the billing stub; the Yes press buys it and
		// adds the 5 astronauts.
		IabPlugin.Pay ("five_pack_astronauts");
		Play.Do ("button Yes");
		Assert.Equal (5, stats.CurrentAstronauts);

		Play.Do ("tap SaveMeScreen", "wait 0.04");
		// The save costs 3 of the 5 astronauts, leaving 2, and the save screen is gone.
		Assert.Equal (2, stats.CurrentAstronauts);
		Assert.Equal (2, stats.currentSavesUsed);
		Assert.Equal (0, Play.Count ("SaveMeScreen"));
		// The save press pauses and counts down at once.
		Assert.True (stats.IsPaused);
		Assert.True (Play.Shown ("Three"));
		// Three seconds of countdown end the pause without leaving the SaveMe level.
		Play.Do ("wait 3");
		Assert.Equal ("SaveMe", Play.Level);
		Assert.False (stats.IsPaused);
	}

	[Fact]
	public void CrashReportAddsTheRunToTotalsAndAchievementsSavesAndPlaysAgain ()
	{
		Stats stats = Play.Start ("Game");
		// Expected totals: 999000 + 1500 = 1000500 lifetime coins; 10000.4 miles shows as 10000
		// but is kept unrounded as the high score.
		stats.CurrentCoins = 1500;
		stats.CurrentMilesTraveled = 10000.4f;
		stats.TotalCoins = 999000;
		Play.Do ("load CrashReport");

		Assert.Equal ("1500", Play.Text ("CoinsValue"));
		Assert.Equal ("10000 Miles", Play.Text ("DistanceValue"));
		Assert.Equal ("1000500", Play.Text ("LifetimeCoinsValue"));
		Assert.Equal ("10000 Miles", Play.Text ("LifetimeDistanceValue"));
		Assert.Equal (1500, stats.HighScoreCoins);
		Assert.Equal (10000.4f, stats.HighScoreDistance);
		// These asserts place the run between achievement thresholds: some are reached and the
		// next ones are not.
		Assert.True (stats.AchievedNotInItForTheRevolution);
		Assert.False (stats.AchievedIExpectToBeWellPaid);
		Assert.True (stats.AchievedAmethystLevel);
		Assert.False (stats.AchievedEmeraldLevel);
		// Arriving at the crash report saves the totals, one crash and one ad nag.
		Assert.Contains ("TotalCoins=1000500", Play.Saved ());
		Assert.Contains ("TotalCrashes=1", Play.Saved ());
		Assert.Contains ("RemoveAdNagCount=1", Play.Saved ());

		// Play again starts a fresh run with coins and miles at zero.
		Play.Do ("tap PlayAgain", "wait 0.02");
		Assert.Equal ("Game", Play.Level);
		Assert.Equal (0, stats.CurrentCoins);
		Assert.Equal (0, stats.CurrentMilesTraveled);

		// A new start from CrashReport checks the MainMenu tap separately.
		Play.Start ("CrashReport", "tap MainMenu", "wait 0.02");
		Assert.Equal ("MainMenu", Play.Level);
	}

	[Fact]
	public void ReviewPromptComesMinutesInAndItsYesRatesTheApp ()
	{
		Stats stats = Play.Start ("CrashReport", "wait 0.02");
		ReviewDialogPopup popup = Play.Find<ReviewDialogPopup> ("GameStats");
		// nextPopup is private, so it is read and set through reflection; the first prompt is 1.9
		// to 4 minutes away.
		FieldInfo next = typeof(ReviewDialogPopup).GetField ("nextPopup", BindingFlags.Instance | BindingFlags.NonPublic);
		Assert.InRange ((DateTime)next.GetValue (popup) - DateTime.Now, TimeSpan.FromMinutes (1.9), TimeSpan.FromMinutes (4));

		// Moving it one second into the past brings the prompt on the next frame, which counts one
		// nag and pushes the next prompt 1.9 to 4 days out.
		next.SetValue (popup, DateTime.Now.AddSeconds (-1));
		Play.Do ("wait 0.02");
		Assert.Equal (1, stats.ReviewNagCount);
		Assert.Contains ("button \"Yes, Please\"", GUI.drawn);
		Assert.InRange ((DateTime)next.GetValue (popup) - DateTime.Now, TimeSpan.FromDays (1.9), TimeSpan.FromDays (4));

		// The label must match the drawn text exactly, because GUI.Button compares it with
		// GUI.clicked.
		Play.Do ("button Yes, Please");
		Assert.True (stats.ReviewedApp);
		Assert.Equal (1, Play.Printed ("Store page opened: market://details?id="));
	}

	[Fact]
	public void UpgradeSpendsCoinsRaisesTheLevelRedrawsAndSavesOnLeaving ()
	{
		Stats stats = Play.Start ("Upgrades");
		Assert.Equal ("1000", Play.Text ("ShieldDurationValue"));
		stats.TotalCoins = 5000;

		// One upgrade takes 1000 of the 5000 coins, raises the level to 2, lengthens the shield
		// from 1000 to 10000 and redraws 20 diamonds, 5 of them filled.
		Play.Do ("tap ShieldUpgrade", "wait 0.02");

		Assert.Equal (2, stats.ShieldLevel);
		Assert.Equal ("4000", Play.Text ("CoinsValue"));
		Assert.Equal ("10000", Play.Text ("ShieldDurationValue"));
		Assert.Equal (5, Play.Count ("FilledDiamond(Clone)"));
		Assert.Equal (15, Play.Count ("NotFilledDiamond(Clone)"));

		// Leaving the screen saves the new level and the coins left.
		Play.Do ("load MainMenu");
		Assert.Contains ("ShieldLevel=2", Play.Saved ());
		Assert.Contains ("TotalCoins=4000", Play.Saved ());
	}

	[Fact]
	public void AchievementsAreListedSortedColouredAndScrollWithInertia ()
	{
		Stats stats = Play.Start ("MainMenu");
		stats.AchievedEmeraldLevel = true;
		Play.Do ("load Achievements");

		// The expected order is the ordinal sort of all achievement names; the rows are the
		// GUI.Box records whose quoted text starts with one of those names.
		string[] titles = AchievementManager.GetAchievements (stats).Select (a => a.AchievementName).OrderBy (n => n, StringComparer.Ordinal).ToArray ();
		string[] rows = GUI.drawn.Where (d => d.StartsWith ("box") && titles.Any (t => d.StartsWith ("box \"" + t + "\""))).ToArray ();
		Assert.Equal (titles, rows.Select (r => r.Split ('"') [1]));
		// Colour strings are built the same way GUI.Box appends them: green when achieved, grey
		// when not.
		Assert.Contains ("box \"Emerald Level\" " + new Color (0, 1, 0, 1), rows);
		Assert.Contains ("box \"Diamond Level\" " + new Color (0.5f, 0.5f, 0.5f, 1), rows);

		Achievements list = Play.Find<Achievements> ("Achievements");
		// A 40 swipe scrolls 20; inertia carries the list past 100 within a second, and by the
		// next second it has stopped.
		Play.Do ("swipe 40");
		Assert.Equal (20f, list.scrollPosition.y);
		Play.Do ("wait 1");
		float scrolled = list.scrollPosition.y;
		Assert.True (scrolled > 100);
		Play.Do ("wait 1");
		Assert.Equal (scrolled, list.scrollPosition.y);

		Play.Do ("tap Back", "wait 0.02");
		Assert.Equal ("MainMenu", Play.Level);
	}

	[Fact]
	public void ExitTakesATapOnlyAfterTwoSeconds ()
	{
		// A tap in the first second is ignored; a tap after two seconds leaves for the main menu.
		Play.Start ("Exit", "tap Exit", "wait 1");
		Assert.Equal ("Exit", Play.Level);

		Play.Do ("wait 1", "tap Exit");
		Assert.Equal ("MainMenu", Play.Level);
	}

	[Fact]
	public void BillingSetsUpQueriesRefusesAnUnpaidPurchaseAndCreditsAConsumedPack ()
	{
		Stats stats = Play.Start ("MainMenu", "wait 0.04");
		GoogleBilling billing = Play.Find<GoogleBilling> ("GoogleBilling");
		Assert.True (billing.SetupComplete);
		Assert.True (billing.InventoryReady);

		// The unpaid request fails, and its reason is printed as a warning.
		billing.requestPurchase ("tenthousand_coins");
		Assert.False (billing.InventoryContains10kCoins);
		Assert.Equal (1, Play.Printed ("Warning: Purchase failed: Purchase of tenthousand_coins was not paid."));

		// After Pay the same request succeeds; consuming it credits 10000 coins and saves them.
		IabPlugin.Pay ("tenthousand_coins");
		billing.requestPurchase ("tenthousand_coins");
		Assert.True (billing.InventoryContains10kCoins);
		billing.ConsumeAllItems ();
		Assert.False (billing.InventoryContains10kCoins);
		Assert.Equal (10000, stats.TotalCoins);
		Assert.Contains ("TotalCoins=10000", Play.Saved ());
	}

	[Fact]
	public void MainMenuRemoveAdsYesAsksToBuyAndAPaidOneRemovesTheAds ()
	{
		// The unpaid removal hides the dialog and its Yes button and disables the collider on No.
		Play.Start ("MainMenu", "wait 0.02", "tap RemoveAdsDialogYes");
		Assert.Equal (1, Play.Printed ("Warning: Purchase failed: Purchase of remove_ads was not paid."));
		Assert.False (Play.Shown ("RemoveAdsDialog"));
		Assert.False (Play.Shown ("RemoveAdsDialogYes"));
		Assert.False (GameObject.Find ("RemoveAdsDialogNo").collider.enabled);

		IabPlugin.Pay ("remove_ads");
		// A second start, now with the purchase paid, removes the ads.
		Play.Start ("MainMenu", "wait 0.02", "tap RemoveAdsDialogYes");
		Assert.True (Play.Find<GoogleBilling> ("GoogleBilling").AdsRemoved);
	}

	[Fact]
	public void RatingOpensTheStorePageAndSavesReviewedApp ()
	{
		Play.Start ("MainMenu", "wait 0.02");
		// The app id is set after the scene starts and before the tap that rates the app.
		Play.Find<GooglePlayService> ("GooglePlayService").ApplicationToRateId = "com.example.runner";

		Play.Do ("tap ReviewDialogYes");

		Assert.Equal (1, Play.Printed ("Store page opened: market://details?id=com.example.runner"));
		Assert.Contains ("ReviewedApp=1", Play.Saved ());
		Assert.False (Play.Shown ("ReviewDialog"));
	}

	[Fact]
	public async Task EachLevelLoadSendsItsNavigationToTheAnalyticsService ()
	{
		using TcpListener listener = new TcpListener (IPAddress.Loopback, 0);
		listener.Start ();
		HttpClient.DefaultProxy = new WebProxy ("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
		try {
			Play.Start ("Title");
			// A request left over from an earlier test may come first.
			IMessage message;
			UserNavigation navigation;
			do {
				using TcpClient client = await listener.AcceptTcpClientAsync ().WaitAsync (TimeSpan.FromSeconds (10));
				StreamReader request = new StreamReader (client.GetStream (), Encoding.ASCII);
				Assert.Equal ("POST http://analytics.example/api/message HTTP/1.1", request.ReadLine ());
				// Headers are read up to the blank line, at most 20 of them.
				string[] headers = Enumerable.Range (0, 20).Select (i => request.ReadLine ()).TakeWhile (h => h != "").ToArray ();
				Assert.Contains ("Content-Type: application/x-www-form-urlencoded", headers);
				// The length follows the 16 characters of "Content-Length: ", and exactly that
				// many characters are read as the body.
				char[] body = new char[int.Parse (headers.Single (h => h.StartsWith ("Content-Length: ")).Substring (16))];
				request.ReadBlock (body, 0, body.Length);

				// The URL-decoded form is parsed from its second character on.
				string form = WebUtility.UrlDecode (new string (body));
				message = Serializer.DeserializeFromString<IMessage> (form.Substring (1));
				navigation = Serializer.DeserializeFromString<UserNavigation> (message.SerializedXMLData);
			} while (navigation.SceneName != "Title");
			Assert.Equal (MessageTypes.UserNavigation, message.MessageType);
			Assert.Equal ("New Game", navigation.PreviousSceneName);
			Assert.Equal (Environment.MachineName, navigation.Device.DeviceName);
		} finally {
			// The proxy is restored in finally so that later tests do not post to this listener.
			HttpClient.DefaultProxy = Play.NoServer;
		}
	}

	[Fact]
	public void SavedStatsComeBackOnTheNextStart ()
	{
		Stats stats = Play.Start ("MainMenu");
		// A fresh start gives gem level 1 with sound on.
		Assert.Equal (1, stats.GemLevel);
		Assert.True (stats.SoundEffectsOn);
		stats.TotalCoins = 1234;
		stats.GemLevel = 3;
		stats.LastPlayedDate = new DateTime (2026, 12, 1, 8, 30, 0);
		stats.AchievedDiamondLevel = true;
		stats.SoundEffectsOn = false;
		stats.Save ();

		// After Save and a restart, each changed value, the date included, must read back exactly.
		stats = Play.Restart ("MainMenu");

		Assert.Equal (1234, stats.TotalCoins);
		Assert.Equal (3, stats.GemLevel);
		Assert.Equal (new DateTime (2026, 12, 1, 8, 30, 0), stats.LastPlayedDate);
		Assert.True (stats.AchievedDiamondLevel);
		Assert.False (stats.SoundEffectsOn);
	}

	[Fact]
	public void LibrariesRoundTripMessagesThroughTheSerializer ()
	{
		// This date's bytes serialize with a '+', which a form decoder hands back as a space.
		UserNavigation navigation = new UserNavigation {
			Device = new GameDevice { DeviceName = "Phone" },
			SceneName = "Game",
			NavigationDate = new DateTime (2026, 12, 13, 1, 4, 0),
		};
		string data = Serializer.SerializeToString (navigation);
		// The '+' must be present, and it is then turned into spaces as a form decoder would; the
		// date must still come back unchanged.
		Assert.Contains ('+', data);
		UserNavigationMessage message = new UserNavigationMessage {
			MessageType = MessageTypes.UserNavigation,
			SerializedXMLData = data.Replace ('+', ' '),
		};

		IMessage back = Serializer.DeserializeFromString<IMessage> (Serializer.SerializeToString (message));
		UserNavigation navigationBack = Serializer.DeserializeFromString<UserNavigation> (back.SerializedXMLData);
		Assert.Equal (MessageTypes.UserNavigation, back.MessageType);
		Assert.Equal ("Game", navigationBack.SceneName);
		Assert.Equal ("Phone", navigationBack.Device.DeviceName);
		Assert.Equal (navigation.NavigationDate, navigationBack.NavigationDate);

		HandlerMessage log = new HandlerMessage { MessageType = HandlerMessage.MessageTypes.SendLogMessage, MessageText = "Crash" };
		HandlerMessage logBack = Serializer.DeserializeFromString<HandlerMessage> (Serializer.SerializeToString (log));
		Assert.Equal (HandlerMessage.MessageTypes.SendLogMessage, logBack.MessageType);
		Assert.Equal ("Crash", logBack.MessageText);

		// Serializing an Event must throw.
		Assert.Throws<SerializationException> (() => Serializer.SerializeToString (new MitaRio.GameModels.Event ()));
	}
}
