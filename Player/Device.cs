using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The phone: starts the app at a level and turns each input line into what the device does over
/// the frames it takes (../shared/DESIGN.md, Device input).
/// </summary>
public static class Device
{
	public static bool Start (string level)
	{
		Engine.Reset ();
		Engine.BuildLevel = Levels.Build;
		Engine.Build (Levels.Kept);
		return Load (level);
	}

	public static void Do (string line)
	{
		string[] words = line.Trim ().Split (' ', 2);
		string arg = words.Length > 1 ? words [1] : "";
		switch (words [0]) {
		case "wait":
			int frames = (int)Math.Round (float.Parse (arg, CultureInfo.InvariantCulture) / Time.deltaTime);
			for (int i = 0; i < frames; i++)
				Engine.Frame ();
			break;
		case "tap":
			GameObject target = GameObject.Find (arg);
			if (target == null)
				Console.WriteLine ("Nothing named " + arg + " to tap.");
			Input.pointedObject = target;
			Input.mouseHeld = true;
			Frame ();
			Input.pointedObject = target;
			Input.mouseReleased = true;
			Frame ();
			break;
		case "key":
			Input.keyDown = Enum.Parse<KeyCode> (arg);
			Frame ();
			break;
		case "button":
			GUI.clicked = arg;
			Frame ();
			break;
		case "swipe":
			float half = float.Parse (arg, CultureInfo.InvariantCulture) / 2;
			Touch (TouchPhase.Began, 0);
			Touch (TouchPhase.Moved, half);
			Touch (TouchPhase.Ended, half);
			break;
		case "pause":
		case "resume":
			Engine.Broadcast ("OnApplicationPause", words [0] == "pause");
			break;
		case "load":
			Load (arg);
			break;
		case "look":
			Look ();
			break;
		case "":
			break;
		default:
			Console.WriteLine ("Unknown input: " + line);
			break;
		}
	}

	// Loads the level and runs its first frame, which Unity runs before anyone sees the level or quits.
	static bool Load (string level)
	{
		if (Array.IndexOf (Levels.Names, level) < 0) {
			Console.WriteLine ("No level named " + level);
			return false;
		}
		Engine.LoadLevel (level);
		Engine.Frame ();
		return true;
	}

	static void Touch (TouchPhase phase, float dy)
	{
		Input.touches = new UnityEngine.Touch[] { new UnityEngine.Touch { phase = phase, deltaPosition = new Vector2 (0, dy), deltaTime = Time.deltaTime } };
		Frame ();
	}

	// One frame with the input set for it, which then lifts.
	static void Frame ()
	{
		Engine.Frame ();
		Input.Clear ();
	}

	// The screen: the level, its objects with their text or hidden state, and the last frame's GUI.
	static void Look ()
	{
		Console.WriteLine ("Level " + Application.loadedLevelName + ":");
		foreach (var same in Engine.Scene.GroupBy (g => g.name)) {
			GameObject g = same.First ();
			string text = g.GetComponent<TextMesh> ()?.text ?? g.GetComponent<GUIText> ()?.text;
			Console.WriteLine ("  " + g.name + (same.Count () > 1 ? " x" + same.Count () : "")
				+ (text == null ? "" : ": " + text) + (g.renderer != null && !g.renderer.enabled ? " (hidden)" : ""));
		}
		GUI.drawn.ForEach (d => Console.WriteLine ("  GUI " + d));
	}
}
