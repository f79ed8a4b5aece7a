/*
 * Turns the player's Stats into nine Achievement rows, one per persisted Achieved flag, each
 * paired with a display name and the rule that earns it. Nothing here checks those rules; each
 * flag is reported exactly as Stats holds it.
 */
using System.Collections.Generic;

/// <summary>
/// Builds one Achievement for each Achieved flag of Stats, described by the rule that sets it.
/// </summary>
public static class AchievementManager
{
	/// <summary>
	/// Builds a new list on every call. Callers can sort it, by ordinal name through
	/// Achievement.CompareTo, without changing what later calls return.
	/// </summary>
	public static List<Achievement> GetAchievements (Stats stats)
	{
		return new List<Achievement> {
			new Achievement ("Not In It For The Revolution", "Collect 1,000,000 coins in all.", stats.AchievedNotInItForTheRevolution),
			new Achievement ("I Expect To Be Well Paid", "Collect 2,500,000 coins in all.", stats.AchievedIExpectToBeWellPaid),
			new Achievement ("Every Day I'm Hustlin", "Collect 5,000,000 coins in all.", stats.AchievedEveryDayImHustlin),
			new Achievement ("Amethyst Level", "Travel 10,000 miles in one run.", stats.AchievedAmethystLevel),
			new Achievement ("Emerald Level", "Travel 25,000 miles in one run.", stats.AchievedEmeraldLevel),
			new Achievement ("Sapphire Level", "Travel 50,000 miles in one run.", stats.AchievedSapphireLevel),
			new Achievement ("Diamond Level", "Travel 75,000 miles in one run.", stats.AchievedDiamondLevel),
			new Achievement ("Black Diamond Level", "Travel 100,000 miles in one run.", stats.AchievedBlackDiamondLevel),
			new Achievement ("Commitment", "Play more than 30 days in a row.", stats.AchievedCommittment),
		};
	}
}
