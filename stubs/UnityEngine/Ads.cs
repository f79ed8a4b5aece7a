// Stand-ins for the two ad SDKs (RevMob and AdMob): they print what they would show or remove.
using System;

public class RevMob
{
	public static RevMob Start (string appId, string gameObjectName)
	{
		Console.WriteLine ("RevMob session started.");
		return new RevMob ();
	}

	public void ShowFullscreen ()
	{
		Console.WriteLine ("RevMob fullscreen ad shown.");
	}
}

public static class AdMobAndroid
{
	public static void destroyBanner ()
	{
		Console.WriteLine ("AdMob banner removed.");
	}
}
