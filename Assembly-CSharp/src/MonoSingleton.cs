using UnityEngine;

/// <summary>
/// The one T in the scene, made on its own object on first use.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
				instance = new GameObject (typeof(T).Name).AddComponent<T> ();
			return instance;
		}
	}
}
