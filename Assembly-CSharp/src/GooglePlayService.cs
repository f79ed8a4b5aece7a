/*
 * Keeps a native Android object, created in Awake with this GameObject's name, that
 * RateApplication calls with ApplicationToRateId. Each RateApplication call then sets ReviewedApp
 * on the shared Stats and saves it, which HasRated reports.
 */
using UnityEngine;

public class GooglePlayService : MonoBehaviour 
{
	private Stats stats;
	public string ApplicationToRateId;
	
	AndroidJavaObject googleMarketplace;
	
	// Use this for initialization
	void Awake () 
	{
		stats = GameObject.Find("GameStats").GetComponent<Stats>();
		UnityEngine.Debug.Log("Creating a new java object.");
		using(AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) 
			{
				googleMarketplace = new AndroidJavaObject("com.mitario.plugins.GoogleMarketplace", gameObject.name );
				UnityEngine.Debug.Log("Done creating object, is null? " + (googleMarketplace == null));
			}
		}
	}
	
	void OnApplicationQuit()
	{
		// The native object is told to release its own resources before the managed wrapper is
		// disposed and cleared.
		googleMarketplace.Call("dispose");
		googleMarketplace.Dispose();
		googleMarketplace = null;
	}
	
	public bool HasRated
	{
		get { return stats.ReviewedApp; }
	}
	
	public void RateApplication()
	{
		googleMarketplace.Call("Rate",ApplicationToRateId);
		stats.ReviewedApp = true;
		stats.Save();
	}
}
