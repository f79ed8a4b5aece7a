/*
 * Drives game scenes through the Play helpers and asserts on what they leave behind. Each test
 * calls Play.Start for a fresh install, feeds input lines such as "wait", "tap", "load" and "key",
 * then checks Stats fields, printed log lines, GUI.drawn strings, the loaded level or component
 * flags. Purchases are faked by adding SKUs to IabPlugin.Owned. Billing callbacks are faked by
 * sending messages through UnityPlayer.UnitySendMessage. Tests that call Play.Start twice get a
 * second fresh install for their second half.
 */
using System;
using System.IO;
using System.Reflection;
using com.mitario.plugins.googlebilling;
using com.unity3d.player;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests
{
	[Fact]
	public void OnceAdsAreRemovedTheTitleShowsNoAdAndTheRunRemovesTheBanner ()
	{
		Play.Start ("Title");
		// The SKU must be added after Start, because Start clears IabPlugin.Owned and would wipe
		// it.
		IabPlugin.Owned.Add ("remove_ads");
		Play.Do ("wait 3", "load Game", "wait 0.1");

		Assert.Equal (0, Play.Printed ("RevMob fullscreen ad shown."));
		// Once when the inventory is read, once when the run starts.
		Assert.Equal (2, Play.Printed ("AdMob banner removed."));
	}

	[Fact]
	public void StreakStartsAgainAfterALongerGapAndHoldsWithinADay ()
	{
		Stats stats = Play.Start ("Game");
		// Three days back is outside the streak, so after one short wait the count of 12 drops to
		// 1.
		stats.LastPlayedDate = DateTime.Now.AddDays (-3);
		stats.ConsecutiveDaysPlayed = 12;
		Play.Do ("wait 0.02");
		Assert.Equal (1, stats.ConsecutiveDaysPlayed);

		// Twelve hours back is within a day, so the count stays at 1 and LastPlayedDate is left as
		// set.
		DateTime earlier = DateTime.Now.AddHours (-12);
		stats.LastPlayedDate = earlier;
		Play.Do ("wait 0.02");
		Assert.Equal (1, stats.ConsecutiveDaysPlayed);
		Assert.Equal (earlier, stats.LastPlayedDate);
	}

	[Fact]
	public void GemsReplaceCoinsByDistanceTimesTheGemLevel ()
	{
		Stats stats = Play.Start ("Game", "wait 1");
		// Per the test name, (2, 3800) counts as 7600 and reaches Amethyst, while (1, 3800) stays
		// Coin.
		var rows = new (int gemLevel, float miles, string prefab)[] {
			(1, 3800, "Coin"), (1, 4000, "Amethyst"), (2, 3800, "Amethyst"), (1, 8000, "Emerald"),
			(1, 20000, "Sapphire"), (1, 40000, "Ruby"), (1, 58000, "Diamond"),
		};
		foreach (var row in rows) {
			stats.GemLevel = row.gemLevel;
			stats.CurrentMilesTraveled = row.miles;
			// Clones are counted before each wait, so only a new spawn passes; clones left by
			// earlier rows do not count.
			int before = Play.Count (row.prefab + "(Clone)");
			Play.Do ("wait 2.1");
			Assert.True (Play.Count (row.prefab + "(Clone)") > before, row.ToString ());
		}
		Assert.Equal (Quaternion.identity, GameObject.Find ("Ruby(Clone)").transform.rotation);
	}

	[Fact]
	public void AnUpgradeNeedsMoreCoinsThanItsPriceAndStopsAtLevelFive ()
	{
		Stats stats = Play.Start ("Upgrades");
		// The coins stay at 1000, so this tap bought nothing.
		stats.TotalCoins = 1000;
		Play.Do ("tap MagnetUpgrade", "wait 0.02");
		Assert.Equal (1, stats.MagnetLevel);
		Assert.Equal (1000, stats.TotalCoins);

		stats.TotalCoins = 100000000;
		// Level 5 is the cap, so even a huge balance leaves both the level and the coins
		// unchanged.
		stats.BoostLevel = 5;
		Play.Do ("tap BoostUpgrade", "wait 0.02");
		Assert.Equal (5, stats.BoostLevel);
		Assert.Equal (100000000, stats.TotalCoins);
	}

	[Fact]
	public void InventoryStringSetsTheOwnedFlags ()
	{
		Play.Start ("MainMenu");
		IabPlugin.Owned.AddRange (new[] { "tenthousand_coins", "eleven_pack_astronauts", "remove_ads" });
		// The wait lets the inventory query finish; the printed list keeps the order the SKUs were
		// added.
		Play.Do ("wait 0.04");

		GoogleBilling billing = Play.Find<GoogleBilling> ("GoogleBilling");
		Assert.Equal (1, Play.Printed ("Query complete: [tenthousand_coins, eleven_pack_astronauts, remove_ads]"));
		Assert.True (billing.InventoryContains10kCoins);
		Assert.True (billing.InventoryContains11Astronauts);
		Assert.True (billing.AdsRemoved);
		Assert.False (billing.InventoryContains30kCoins);
		Assert.True (billing.HasConsumableItems ());
	}

	[Fact]
	public void AConsumeOfASkuThatMatchesNoPackCreditsNothingButSaves ()
	{
		Stats stats = Play.Start ("MainMenu", "wait 0.04");

		// Calls the billing object as a plugin callback would, with a SKU that matches no pack.
		UnityPlayer.UnitySendMessage ("GoogleBilling", "OnConsumeComplete", "gift_pack");
		Play.Do ("wait 0.02");

		Assert.Equal (0, stats.TotalCoins);
		Assert.Equal (0, stats.CurrentAstronauts);
		// Start deleted the prefs file, so its presence shows that the handler still saved.
		Assert.True (File.Exists (Play.Prefs));
	}

	[Fact]
	public void AFailedConsumeLeavesThePackMarkedAsConsuming ()
	{
		Stats stats = Play.Start ("MainMenu", "wait 0.04");
		GoogleBilling billing = Play.Find<GoogleBilling> ("GoogleBilling");
		// The flag is set by hand while Owned is empty, so the consume fails with a warning and
		// the consuming flag stays set.
		billing.InventoryContains30kCoins = true;

		billing.ConsumeAllItems ();

		Assert.Equal (1, Play.Printed ("Warning: Consume failed: thirtythousand_coins is not owned."));
		Assert.True (billing.ConsumingInventory30kCoins);
		Assert.False (billing.HasConsumableItems ());
		Assert.Equal (0, stats.TotalCoins);
	}

	[Fact]
	public void SaveMeLeadsToTheCrashReportOnSkipOrAfterThreeSeconds ()
	{
		Play.Start ("SaveMe", "tap Skip", "wait 0.02");
		Assert.Equal ("CrashReport", Play.Level);

		// At 2.9 seconds the scene is still SaveMe; 0.2 seconds later, at 3.1, it has moved on.
		Play.Start ("SaveMe", "wait 2.9");
		Assert.Equal ("SaveMe", Play.Level);
		Play.Do ("wait 0.2");
		Assert.Equal ("CrashReport", Play.Level);
	}

	[Fact]
	public void SaveMePromptOffersThePackThatCoversTheShortfallAndAnUnpaidOneAddsNone ()
	{
		Stats stats = Play.Start ("SaveMe");
		// With 3 saves used and no astronauts on a fresh install, the prompt asks for 9 and offers
		// the pack of 11.
		stats.currentSavesUsed = 3;
		Play.Do ("tap SaveMeScreen", "wait 0.02");
		Assert.Contains ("box \"You need 9 more astronauts to continue, purchase 11 more?\"", GUI.drawn);

		Play.Do ("button Yes");
		Assert.Equal (1, Play.Printed ("Warning: Purchase failed: Purchase of eleven_pack_astronauts was not paid."));
		Assert.Equal (0, stats.CurrentAstronauts);
	}

	[Fact]
	public void RemoveAdsNagCountStopsAtThreeAndOnceAdsAreRemoved ()
	{
		Stats stats = Play.Start ("Game");
		// A count already at 3 is not raised when CrashReport loads.
		stats.RemoveAdNagCount = 3;
		Play.Do ("load CrashReport");
		Assert.Equal (3, stats.RemoveAdNagCount);

		stats = Play.Start ("MainMenu");
		IabPlugin.Owned.Add ("remove_ads");
		Play.Do ("wait 0.04", "load CrashReport", "wait 0.02");
		Assert.Equal (0, stats.RemoveAdNagCount);
	}

	[Fact]
	public void ReviewPromptStopsAfterThreeAndOnceRated ()
	{
		// The private nextPopup is set to one second ago so the popup is due at the next wait.
		// Both the unrated case at count 3 and the rated case must draw nothing.
		FieldInfo next = typeof(ReviewDialogPopup).GetField ("nextPopup", BindingFlags.Instance | BindingFlags.NonPublic);
		foreach (bool rated in new[] { false, true }) {
			Stats stats = Play.Start ("CrashReport", "wait 0.02");
			stats.ReviewNagCount = rated ? 0 : 3;
			stats.ReviewedApp = rated;
			next.SetValue (Play.Find<ReviewDialogPopup> ("GameStats"), DateTime.Now.AddSeconds (-1));
			Play.Do ("wait 0.02");
			Assert.False (stats.ShowReviewDialog);
			Assert.DoesNotContain ("button \"Yes, Please\"", GUI.drawn);
		}
	}

	[Fact]
	public void MainMenuNoHidesADialogAndNoTapCountsWithoutBillingSetup ()
	{
		Play.Start ("MainMenu", "wait 0.04", "tap ReviewDialogNo", "tap RemoveAdsDialogNo");
		Assert.False (Play.Shown ("RemoveAdsDialog"));
		Assert.False (Play.Shown ("ReviewDialog"));
		// No tap should have started a remove_ads purchase.
		Assert.Equal (0, Play.Printed ("Warning: Purchase failed: Purchase of remove_ads was not paid."));

		Play.Start ("MainMenu", "wait 0.04");
		// After a setup failure, tapping No leaves the review dialog shown.
		UnityPlayer.UnitySendMessage ("GoogleBilling", "OnIABSetupFailed", "No billing service.");
		Play.Do ("tap ReviewDialogNo");
		Assert.True (Play.Shown ("ReviewDialog"));
	}

	[Fact]
	public void EscapeLeavesAchievementsAndExitForTheMainMenu ()
	{
		Play.Start ("Achievements", "key Escape", "wait 0.02");
		Assert.Equal ("MainMenu", Play.Level);

		Play.Start ("Exit", "wait 2", "key Escape");
		Assert.Equal ("MainMenu", Play.Level);
	}
}
