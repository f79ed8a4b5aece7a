using System;
using UnityEngine;

/// <summary>
/// The start: does the Unity player's part. Starts at the level named on the command line (Title
/// by default), plays the device input read from standard input, and quits at its end.
/// </summary>
public static class Program
{
	public static void Main (string[] args)
	{
		if (!Device.Start (args.Length > 0 ? args [0] : "Title")) {
			Environment.ExitCode = 1;
			return;
		}
		string line;
		while ((line = Console.ReadLine ()) != null)
			Device.Do (line);
		Engine.Quit ();
	}
}
