// Stand-in for the Unity engine (not Unity itself): PlayerPrefs, kept as "key=value" lines in the
// file that the PLAYERPREFS_FILE setting names (playerprefs.txt in the working folder by default).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> prefs;

		static string file { get { return Environment.GetEnvironmentVariable ("PLAYERPREFS_FILE") ?? "playerprefs.txt"; } }

		static Dictionary<string, string> Prefs ()
		{
			if (prefs == null)
				prefs = File.Exists (file) ? File.ReadAllLines (file).Select (l => l.Split ('=', 2)).ToDictionary (p => p [0], p => p [1]) : new Dictionary<string, string> ();
			return prefs;
		}

		public static string GetString (string key, string defaultValue = "")
		{
			return Prefs ().TryGetValue (key, out string value) ? value : defaultValue;
		}

		public static int GetInt (string key, int defaultValue = 0)
		{
			return int.Parse (GetString (key, defaultValue.ToString ()));
		}

		public static float GetFloat (string key, float defaultValue = 0)
		{
			return float.Parse (GetString (key, defaultValue.ToString (CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
		}

		public static void SetString (string key, string value)
		{
			Prefs () [key] = value;
		}

		public static void SetInt (string key, int value)
		{
			SetString (key, value.ToString ());
		}

		public static void SetFloat (string key, float value)
		{
			SetString (key, value.ToString (CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Prefs reach the file only through Save in this stub, unlike Unity, which also writes
		/// them when the application quits.
		/// </summary>
		public static void Save ()
		{
			File.WriteAllLines (file, Prefs ().Select (p => p.Key + "=" + p.Value));
		}
	}
}
