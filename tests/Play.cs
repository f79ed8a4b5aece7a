using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using com.mitario.plugins.googlebilling;
using UnityEngine;
using Xunit;

// The engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the Player's levels and input lines, as a user does.
/// </summary>
public static class Play
{
	public static readonly string Prefs = Path.Combine (Path.GetTempPath (), "test-prefs.txt");
	// Web requests go to a loopback port where nothing listens, unless a test listens itself.
	public static readonly IWebProxy NoServer = new WebProxy ("http://127.0.0.1:9");
	public static StringWriter Output;

	static Play ()
	{
		Environment.SetEnvironmentVariable ("PLAYERPREFS_FILE", Prefs);
		HttpClient.DefaultProxy = NoServer;
	}

	// A new install: nothing saved, nothing bought.
	public static Stats Start (string level, params string[] lines)
	{
		File.Delete (Prefs);
		IabPlugin.Owned.Clear ();
		return Restart (level, lines);
	}

	// The app started again on the same phone.
	public static Stats Restart (string level, params string[] lines)
	{
		Globals.CurrentScene = null;
		Output = new StringWriter ();
		Console.SetOut (Output);
		Device.Start (level);
		Do (lines);
		return Stats;
	}

	public static void Do (params string[] lines)
	{
		foreach (string line in lines)
			Device.Do (line);
	}

	public static Stats Stats { get { return Find<Stats> ("GameStats"); } }

	public static string Level { get { return Application.loadedLevelName; } }

	public static T Find<T> (string name)
	{
		return GameObject.Find (name).GetComponent<T> ();
	}

	public static string Text (string name)
	{
		GameObject g = GameObject.Find (name);
		return g.GetComponent<TextMesh> ()?.text ?? g.GetComponent<GUIText> ().text;
	}

	public static bool Shown (string name)
	{
		return GameObject.Find (name).renderer.enabled;
	}

	public static int Count (string name)
	{
		return Engine.Scene.Count (g => g.name == name);
	}

	public static int Printed (string line)
	{
		return Output.ToString ().Split (Environment.NewLine).Count (l => l == line);
	}

	public static string Saved ()
	{
		return File.ReadAllText (Prefs);
	}
}
