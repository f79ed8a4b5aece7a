using System;

/// <summary>
/// One achievement as the Achievements screen lists it; the list sorts by name.
/// </summary>
public class Achievement : IComparable<Achievement>
{
	public string AchievementName;
	public string AchievementDescription;
	public bool Achieved;

	public Achievement (string name, string description, bool achieved)
	{
		AchievementName = name;
		AchievementDescription = description;
		Achieved = achieved;
	}

	public int CompareTo (Achievement other)
	{
		return string.Compare (AchievementName, other.AchievementName, StringComparison.Ordinal);
	}
}
