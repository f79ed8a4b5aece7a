// Stand-in for the Unity engine (not Unity itself): objects, components and the ones the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		// Unity's null: a destroyed object compares equal to null.
		public static bool operator == (Object a, Object b)
		{
			return ReferenceEquals (a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public static void Destroy (Object obj)
		{
			if (obj != null)
				Engine.destroyQueue.Add (obj);
		}

		/// <summary>
		/// Passing a component throws InvalidCastException in this stub, unlike Unity, which keeps
		/// the component's GameObject.
		/// </summary>
		public static void DontDestroyOnLoad (Object obj)
		{
			((GameObject)obj).kept = true;
		}

		/// <summary>
		/// Children are not cloned in this stub, unlike Unity, which copies the whole hierarchy
		/// under the original.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject (source.name + "(Clone)");
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Component c in source.components.Where (c => !(c is Transform))) {
				Component clone = copy.Attach (c.GetType ());
				for (Type t = c.GetType (); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue (clone, f.GetValue (c));
			}
			copy.components.ToList ().ForEach (Engine.Awake);
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		internal bool kept;
		internal bool inScene = true;

		public Transform transform;

		public GameObject (string name)
		{
			this.name = name;
			transform = (Transform)Attach (typeof(Transform));
			Engine.Scene.Add (this);
		}

		public Renderer renderer { get { return GetComponent<Renderer> (); } }

		public Collider collider { get { return GetComponent<Collider> (); } }

		internal Component Attach (Type type)
		{
			Component c = (Component)Activator.CreateInstance (type);
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public T AddComponent<T> () where T : Component
		{
			T c = (T)Attach (typeof(T));
			if (inScene)
				Engine.Awake (c);
			return c;
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		/// <summary>
		/// Objects are tried in Engine.Scene order in this stub, so a child can come before the
		/// object itself, unlike Unity, which checks the object first.
		/// </summary>
		public T GetComponentInChildren<T> ()
		{
			return Engine.Scene.Where (g => g == this || g.transform.IsChildOf (transform))
				.Select (g => g.GetComponent<T> ()).FirstOrDefault (c => c != null);
		}

		public static GameObject Find (string name)
		{
			return Engine.Scene.FirstOrDefault (g => g.name == name && !g.destroyed);
		}

		// Calls the method of that name on each script of the object, as SendMessage does.
		internal void SendMessage (string method, params object[] args)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToList ())
				Engine.Invoke (b, method, args);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		/// <summary>
		/// Setting a component's name leaves the GameObject's name unchanged in this stub, unlike
		/// Unity, which renames the GameObject.
		/// </summary>
		public override string name { get { return gameObject.name; } }

		public Transform transform { get { return gameObject.transform; } }

		public Renderer renderer { get { return gameObject.renderer; } }

		public Collider collider { get { return gameObject.collider; } }

		public AudioSource audio { get { return GetComponent<AudioSource> (); } }

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}

		public T GetComponentInChildren<T> ()
		{
			return gameObject.GetComponentInChildren<T> ();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void StartCoroutine (IEnumerator routine)
		{
			if (routine.MoveNext ())
				Engine.coroutines.Add (new KeyValuePair<MonoBehaviour, IEnumerator> (this, routine));
		}
	}

	public enum Space { World, Self }

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Transform parent;

		internal bool IsChildOf (Transform other)
		{
			return parent != null && (parent == other || parent.IsChildOf (other));
		}

		public void Translate (float x, float y, float z, Space relativeTo = Space.Self)
		{
			System.Numerics.Vector3 move = new System.Numerics.Vector3 (x, y, z);
			if (relativeTo == Space.Self)
				move = System.Numerics.Vector3.Transform (move, rotation.numerics);
			position = new Vector3 (position.x + move.X, position.y + move.Y, position.z + move.Z);
		}

		public void RotateAroundLocal (Vector3 axis, float angle)
		{
			rotation = new Quaternion (rotation.numerics * System.Numerics.Quaternion.CreateFromAxisAngle (
				System.Numerics.Vector3.Normalize (new System.Numerics.Vector3 (axis.x, axis.y, axis.z)), angle));
		}
	}

	public class Material
	{
		public Color color = new Color (1, 1, 1, 1);
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material ();
		public Vector3 size;

		public Bounds bounds { get { return new Bounds (transform.position, size); } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class GUIText : Behaviour
	{
		public string text;
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
	}

	public class Texture : Object
	{
	}

	public class AudioClip : Object
	{
	}

	// Keeps the playing state only: there is no sound.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying;

		public void Play ()
		{
			isPlaying = true;
		}

		public void Stop ()
		{
			isPlaying = false;
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 100;

		/// <summary>
		/// Found by the object name Main Camera in this stub, unlike Unity, which looks for the
		/// MainCamera tag and gives null when none is found.
		/// </summary>
		public static Camera main { get { return GameObject.Find ("Main Camera").GetComponent<Camera> (); } }

		public int pixelWidth { get { return Screen.width; } }

		public int pixelHeight { get { return Screen.height; } }

		public Vector3 ScreenToWorldPoint (Vector3 p)
		{
			float unit = 2 * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3 (c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
		}

		public Ray ScreenPointToRay (Vector3 p)
		{
			return new Ray (ScreenToWorldPoint (p), Vector3.forward);
		}
	}
}
