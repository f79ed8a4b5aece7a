// Stand-in for the Unity engine (not Unity itself): the player loop that Player/ drives, frames,
// script messages, level loads, time, screen, input and the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static List<GameObject> Scene = new List<GameObject> ();
		// Builds the named level's objects; set by the Player.
		public static Action<string> BuildLevel;

		internal static List<Object> destroyQueue = new List<Object> ();
		internal static List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>> ();
		internal static Queue<string[]> messages = new Queue<string[]> ();
		static List<Component> awakeQueue;
		static string pendingLevel;

		// Builds objects as a level load does: every Awake runs once all of them exist.
		public static void Build (Action build)
		{
			awakeQueue = new List<Component> ();
			build ();
			List<Component> added = awakeQueue;
			awakeQueue = null;
			added.ForEach (Awake);
		}

		public static void LoadLevel (string level)
		{
			foreach (GameObject g in Scene.Where (g => !g.kept).ToList ())
				Remove (g);
			Application.loadedLevelName = level;
			Console.WriteLine ("Level loaded: " + level);
			Build (() => BuildLevel (level));
		}

		internal static void Awake (Component c)
		{
			if (!c.gameObject.inScene || !(c is MonoBehaviour))
				return;
			if (awakeQueue != null)
				awakeQueue.Add (c);
			else
				Invoke (c, "Awake");
		}

		// A placeholder kept out of the level, for scripts to Instantiate.
		public static GameObject Prefab (string name)
		{
			GameObject prefab = new GameObject (name);
			prefab.inScene = false;
			Scene.Remove (prefab);
			return prefab;
		}

		public static void Frame ()
		{
			Time.time += Time.deltaTime;
			DeliverMessages ();
			List<MonoBehaviour> scripts = Scripts ();
			foreach (MonoBehaviour b in scripts.Where (b => !b.started)) {
				b.started = true;
				Invoke (b, "Start");
			}
			foreach (MonoBehaviour b in scripts.Where (b => !b.destroyed))
				Invoke (b, "Update");
			foreach (var routine in coroutines.ToList ()) {
				WWW request = routine.Value.Current as WWW;
				if (routine.Key.destroyed || (request == null || request.isDone) && !routine.Value.MoveNext ())
					coroutines.Remove (routine);
			}
			GUI.drawn.Clear ();
			foreach (MonoBehaviour b in Scripts ())
				Invoke (b, "OnGUI");
			foreach (Object o in destroyQueue.ToList ()) {
				if (o is GameObject)
					Remove ((GameObject)o);
				else if (!o.destroyed)
					RemoveComponent ((Component)o);
			}
			destroyQueue.Clear ();
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevel (level);
			}
		}

		internal static void RequestLevel (string level)
		{
			pendingLevel = level;
		}

		static List<MonoBehaviour> Scripts ()
		{
			return Scene.Where (g => !g.destroyed).SelectMany (g => g.components.OfType<MonoBehaviour> ()).Where (b => b.enabled).ToList ();
		}

		static void Remove (GameObject g)
		{
			foreach (GameObject child in Scene.Where (c => c.transform.IsChildOf (g.transform)).ToList ())
				Remove (child);
			g.components.ToList ().ForEach (RemoveComponent);
			g.destroyed = true;
			Scene.Remove (g);
		}

		static void RemoveComponent (Component c)
		{
			c.destroyed = true;
			c.gameObject.components.Remove (c);
			if (c is MonoBehaviour)
				Invoke (c, "OnDestroy");
		}

		// Sends the message to every script, as the engine does for application events.
		public static void Broadcast (string method, params object[] args)
		{
			foreach (MonoBehaviour b in Scripts ())
				Invoke (b, method, args);
		}

		// Frames run faster than real time, so the web requests still on their way get some seconds
		// to arrive before the app ends.
		public static void Quit ()
		{
			Broadcast ("OnApplicationQuit");
			System.Threading.Tasks.Task.WaitAny (System.Threading.Tasks.Task.WhenAll (WWW.requests), System.Threading.Tasks.Task.Delay (10000));
		}

		// Delivers what the Android side sent with UnitySendMessage, in order.
		internal static void DeliverMessages ()
		{
			while (messages.Count > 0) {
				string[] m = messages.Dequeue ();
				GameObject target = GameObject.Find (m [0]);
				if (target != null)
					target.SendMessage (m [1], m [2]);
			}
		}

		// Finds the script's method by name, private ones and those of its base classes too.
		internal static void Invoke (Component c, string method, params object[] args)
		{
			for (Type t = c.GetType (); t != typeof(MonoBehaviour); t = t.BaseType) {
				MethodInfo m = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault (x => x.Name == method && x.GetParameters ().Length == args.Length);
				if (m != null) {
					m.Invoke (c, BindingFlags.DoNotWrapExceptions, null, args, null);
					return;
				}
			}
		}

		// Starts the app anew: no objects, no time, no input, and the saved prefs read again.
		public static void Reset ()
		{
			Scene.ForEach (g => g.destroyed = true);
			Scene.Clear ();
			destroyQueue.Clear ();
			coroutines.Clear ();
			WWW.requests.Clear ();
			messages.Clear ();
			pendingLevel = null;
			Time.time = 0;
			Input.Clear ();
			PlayerPrefs.prefs = null;
		}
	}

	public static class Application
	{
		public static string loadedLevelName;

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static void LoadLevel (string name)
		{
			Engine.RequestLevel (name);
		}
	}

	public static class Time
	{
		public static float deltaTime = 0.02f;
		public static float time;
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	// Set by the Player each frame from the device input.
	public static class Input
	{
		public static GameObject pointedObject;
		public static Vector3 mousePosition;
		public static bool mouseHeld;
		public static bool mouseReleased;
		public static KeyCode keyDown;
		public static Touch[] touches = new Touch[0];

		public static int touchCount { get { return touches.Length; } }

		public static bool GetMouseButton (int button)
		{
			return button == 0 && mouseHeld;
		}

		public static bool GetMouseButtonUp (int button)
		{
			return button == 0 && mouseReleased;
		}

		public static bool GetKeyDown (KeyCode key)
		{
			return key == keyDown;
		}

		public static void Clear ()
		{
			pointedObject = null;
			mouseHeld = mouseReleased = false;
			keyDown = KeyCode.None;
			touches = new Touch[0];
			GUI.clicked = null;
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}

		public static void LogWarning (object message)
		{
			Console.WriteLine ("Warning: " + message);
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return File.Exists ("/etc/machine-id") ? File.ReadAllText ("/etc/machine-id").Trim () : deviceName; } }

		public static string deviceName { get { return Environment.MachineName; } }

		public static string deviceModel { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
	}
}
