using UnityEngine;

/// <summary>
/// On the RevMob object: starts the ad session, which TitleScreen uses through revmob.
/// </summary>
public class RevMobStart : MonoBehaviour
{
	public string AppId;
	public RevMob revmob;

	void Awake ()
	{
		revmob = RevMob.Start (AppId, gameObject.name);
	}
}
