/*
 * Holds the player's lifetime totals, achievement flags, nag counters, upgrade levels and
 * settings, along with the state of the current run, on the GameStats object that other scripts
 * look up by name. Awake loads each persisted field from PlayerPrefs under a key equal to its
 * field name, and Save writes the same set back and flushes it. The run fields and
 * ShowReviewDialog are never persisted, so they start from their initializers each time the
 * component is created.
 */
using UnityEngine;

/// <summary>
/// The player's values, on GameStats. Save keeps through PlayerPrefs what outlives a run, and
/// Awake reads it back.
/// </summary>
public class Stats : MonoBehaviour
{
	// Lifetime totals and high scores
	public int TotalCoins;
	public float TotalMilesTraveled;
	public float TotalTimePlayed;
	public int TotalCrashes;
	public int HighScoreCoins;
	public float HighScoreDistance;
	public int CurrentAstronauts;
	public int TotalAstronauts;

	// Achievements
	public bool AchievedNotInItForTheRevolution;
	public bool AchievedIExpectToBeWellPaid;
	public bool AchievedEveryDayImHustlin;
	public bool AchievedAmethystLevel;
	public bool AchievedEmeraldLevel;
	public bool AchievedSapphireLevel;
	public bool AchievedDiamondLevel;
	public bool AchievedBlackDiamondLevel;
	public bool AchievedCommittment;
	/// <summary>
	/// Persisted as its Ticks in a string, since PlayerPrefs stores no long or date. With no saved
	/// value it comes back as tick 0, which is DateTime.MinValue.
	/// </summary>
	public System.DateTime LastPlayedDate;
	public int ConsecutiveDaysPlayed;

	// Prompts
	public int RemoveAdNagCount;
	public int ReviewNagCount;
	public bool ReviewedApp;
	public bool ShowReviewDialog;

	// Upgrades and settings
	public int ShieldLevel = 1;
	public int BoostLevel = 1;
	public int MagnetLevel = 1;
	public int GemLevel = 1;
	/// <summary>
	/// Stored as 1 or 0, and read with a default of 1, so sound is on until the player turns it
	/// off.
	/// </summary>
	public bool SoundEffectsOn = true;

	// The current run
	public int CurrentCoins;
	public float CurrentMilesTraveled;
	public float CurrentGamePlayTime;
	/// <summary>
	/// Objects that move with the run shift left by CurrentSpeed / 10 units a second. At 300 that
	/// is 30 units a second, or 0.6 units per 0.02 s frame.
	/// </summary>
	public float CurrentSpeed;
	public float SavedCurrentSpeed;
	public float SafePeriod;
	public float CurrentShieldsUpDuration;
	public int currentSavesUsed = 1;
	public bool IsRunning = true;
	public bool IsShieldUp = true;
	/// <summary>
	/// Coins and warp zone exits check this every frame and stop moving while it is set.
	/// </summary>
	public bool IsPaused;
	public bool IsBoost;
	public bool SavePressed;
	public bool IsTitleScreen;
	public bool IsWarpZoneExitOnTop;

	/// <summary>
	/// Booleans count as true only when the stored int is exactly 1. A missing int or float key
	/// reads as 0, so totals and counters start at zero.
	/// </summary>
	void Awake ()
	{
		TotalCoins = PlayerPrefs.GetInt ("TotalCoins");
		TotalMilesTraveled = PlayerPrefs.GetFloat ("TotalMilesTraveled");
		TotalTimePlayed = PlayerPrefs.GetFloat ("TotalTimePlayed");
		TotalCrashes = PlayerPrefs.GetInt ("TotalCrashes");
		HighScoreCoins = PlayerPrefs.GetInt ("HighScoreCoins");
		HighScoreDistance = PlayerPrefs.GetFloat ("HighScoreDistance");
		CurrentAstronauts = PlayerPrefs.GetInt ("CurrentAstronauts");
		TotalAstronauts = PlayerPrefs.GetInt ("TotalAstronauts");
		AchievedNotInItForTheRevolution = PlayerPrefs.GetInt ("AchievedNotInItForTheRevolution") == 1;
		AchievedIExpectToBeWellPaid = PlayerPrefs.GetInt ("AchievedIExpectToBeWellPaid") == 1;
		AchievedEveryDayImHustlin = PlayerPrefs.GetInt ("AchievedEveryDayImHustlin") == 1;
		AchievedAmethystLevel = PlayerPrefs.GetInt ("AchievedAmethystLevel") == 1;
		AchievedEmeraldLevel = PlayerPrefs.GetInt ("AchievedEmeraldLevel") == 1;
		AchievedSapphireLevel = PlayerPrefs.GetInt ("AchievedSapphireLevel") == 1;
		AchievedDiamondLevel = PlayerPrefs.GetInt ("AchievedDiamondLevel") == 1;
		AchievedBlackDiamondLevel = PlayerPrefs.GetInt ("AchievedBlackDiamondLevel") == 1;
		AchievedCommittment = PlayerPrefs.GetInt ("AchievedCommittment") == 1;
		// The "0" default covers a missing key. long.Parse throws if the stored string is not a
		// whole number.
		LastPlayedDate = new System.DateTime (long.Parse (PlayerPrefs.GetString ("LastPlayedDate", "0")));
		ConsecutiveDaysPlayed = PlayerPrefs.GetInt ("ConsecutiveDaysPlayed");
		RemoveAdNagCount = PlayerPrefs.GetInt ("RemoveAdNagCount");
		ReviewNagCount = PlayerPrefs.GetInt ("ReviewNagCount");
		ReviewedApp = PlayerPrefs.GetInt ("ReviewedApp") == 1;
		ShieldLevel = PlayerPrefs.GetInt ("ShieldLevel", 1);
		BoostLevel = PlayerPrefs.GetInt ("BoostLevel", 1);
		MagnetLevel = PlayerPrefs.GetInt ("MagnetLevel", 1);
		GemLevel = PlayerPrefs.GetInt ("GemLevel", 1);
		SoundEffectsOn = PlayerPrefs.GetInt ("SoundEffectsOn", 1) == 1;
	}

	/// <summary>
	/// Writes exactly the fields Awake reads, under the same keys, then PlayerPrefs.Save flushes
	/// them. A field added to only one of the two methods will not survive a restart.
	/// </summary>
	public void Save ()
	{
		PlayerPrefs.SetInt ("TotalCoins", TotalCoins);
		PlayerPrefs.SetFloat ("TotalMilesTraveled", TotalMilesTraveled);
		PlayerPrefs.SetFloat ("TotalTimePlayed", TotalTimePlayed);
		PlayerPrefs.SetInt ("TotalCrashes", TotalCrashes);
		PlayerPrefs.SetInt ("HighScoreCoins", HighScoreCoins);
		PlayerPrefs.SetFloat ("HighScoreDistance", HighScoreDistance);
		PlayerPrefs.SetInt ("CurrentAstronauts", CurrentAstronauts);
		PlayerPrefs.SetInt ("TotalAstronauts", TotalAstronauts);
		PlayerPrefs.SetInt ("AchievedNotInItForTheRevolution", AchievedNotInItForTheRevolution ? 1 : 0);
		PlayerPrefs.SetInt ("AchievedIExpectToBeWellPaid", AchievedIExpectToBeWellPaid ? 1 : 0);
		PlayerPrefs.SetInt ("AchievedEveryDayImHustlin", AchievedEveryDayImHustlin ? 1 : 0);
		PlayerPrefs.SetInt ("AchievedAmethystLevel", AchievedAmethystLevel ? 1 : 0);
		PlayerPrefs.SetInt ("AchievedEmeraldLevel", AchievedEmeraldLevel ? 1 : 0);
		PlayerPrefs.SetInt ("AchievedSapphireLevel", AchievedSapphireLevel ? 1 : 0);
		PlayerPrefs.SetInt ("AchievedDiamondLevel", AchievedDiamondLevel ? 1 : 0);
		PlayerPrefs.SetInt ("AchievedBlackDiamondLevel", AchievedBlackDiamondLevel ? 1 : 0);
		PlayerPrefs.SetInt ("AchievedCommittment", AchievedCommittment ? 1 : 0);
		PlayerPrefs.SetString ("LastPlayedDate", LastPlayedDate.Ticks.ToString ());
		PlayerPrefs.SetInt ("ConsecutiveDaysPlayed", ConsecutiveDaysPlayed);
		PlayerPrefs.SetInt ("RemoveAdNagCount", RemoveAdNagCount);
		PlayerPrefs.SetInt ("ReviewNagCount", ReviewNagCount);
		PlayerPrefs.SetInt ("ReviewedApp", ReviewedApp ? 1 : 0);
		PlayerPrefs.SetInt ("ShieldLevel", ShieldLevel);
		PlayerPrefs.SetInt ("BoostLevel", BoostLevel);
		PlayerPrefs.SetInt ("MagnetLevel", MagnetLevel);
		PlayerPrefs.SetInt ("GemLevel", GemLevel);
		PlayerPrefs.SetInt ("SoundEffectsOn", SoundEffectsOn ? 1 : 0);
		PlayerPrefs.Save ();
	}
}
