/*
 * Static scene names and pause flag, shared by all scripts through the class.
 */
using UnityEngine;

public class Globals
{
	public Globals ()
	{

    }

    public static string CurrentScene { get; set; }

    public static string PreviousScene { get; set; }

    public static bool GamePaused { get; set; }
}
