// Stand-in for Unity's Android bridge (not Unity itself): AndroidJavaObject and AndroidJavaClass make
// and call the stand-in of the Java class that they name, found by that name in this folder.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		protected Type type;
		object instance;

		protected AndroidJavaObject ()
		{
		}

		public AndroidJavaObject (string className, params object[] args)
		{
			type = Type.GetType (className, true);
			instance = Activator.CreateInstance (type, args);
		}

		public void Call (string methodName, params object[] args)
		{
			Call<object> (methodName, args);
		}

		// What the Java side sends back while the call runs is delivered when it returns.
		public T Call<T> (string methodName, params object[] args)
		{
			T result = (T)type.GetMethod (methodName).Invoke (instance, BindingFlags.DoNotWrapExceptions, null, args, null);
			Engine.DeliverMessages ();
			return result;
		}

		public T GetStatic<T> (string fieldName)
		{
			return (T)type.GetField (fieldName).GetValue (null);
		}

		public void Dispose ()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass (string className)
		{
			type = Type.GetType (className, true);
		}
	}
}

namespace com.unity3d.player
{
	// Stand-in for the Java UnityPlayer class: its activity, and the messages the plugins send.
	public class UnityPlayer
	{
		public static UnityEngine.AndroidJavaObject currentActivity = new UnityEngine.AndroidJavaObject ("com.unity3d.player.UnityPlayer");

		// Queued for the engine, which delivers them to the named object.
		public static void UnitySendMessage (string gameObjectName, string methodName, string message)
		{
			UnityEngine.Engine.messages.Enqueue (new string[] { gameObjectName, methodName, message });
		}
	}
}
