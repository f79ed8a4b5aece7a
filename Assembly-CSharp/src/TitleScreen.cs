/*
 * Animates the title sequence and then hands off to the main menu. Each frame the SpaceFighter is
 * moved along its local x axis and tilted. Once it passes ShipPositionPause.x, the fullscreen ad
 * is shown once (skipped when ads are removed), and the ship is sped up threefold. Once it passes
 * x=300, the title flag is cleared and MainMenu is loaded.
 */
using UnityEngine;

public class TitleScreen : MonoBehaviour {
	public Vector3 ShipPositionPause;
	
	private GameObject SpaceFighter;
	private Stats stats;
	private RevMob revmob;
	private GoogleBilling billing;
	private bool showedRevMob = false;
	private float factor = 1f;

	void Start () {
		SpaceFighter = GameObject.Find("SpaceFighter");
		stats = GameObject.Find("GameStats").GetComponent<Stats>();
		revmob = GameObject.Find("RevMob").GetComponent<RevMobStart>().revmob;
		billing = GameObject.Find("GoogleBilling").GetComponent<GoogleBilling>();
	}

	void Update () {
		//Move ship
		SpaceFighter.transform.Translate(-ShipPositionPause.x * 5 * factor * Time.deltaTime, 0f, 0f);
		// rotation.x is the quaternion's x component, not an angle in degrees.
		if(SpaceFighter.transform.position.x > -338 && (SpaceFighter.transform.rotation.x <= 0 || SpaceFighter.transform.rotation.x >= 1))
			SpaceFighter.transform.RotateAroundLocal(Vector3.left, -0.3f * Time.deltaTime); 

		if(SpaceFighter.transform.position.x > ShipPositionPause.x) {
			//Speed up the ship at the end of the title screen
			if(!showedRevMob && !billing.AdsRemoved) {
				// The flag is set before the ad call, so the ad is attempted at most once per
				// scene load.
				showedRevMob = true;
				if(revmob != null)
					revmob.ShowFullscreen();
			}

			stats.CurrentSpeed = 300f;
			factor = 3f;
		}

		//end title screen
		if(SpaceFighter.transform.position.x > 300f) {
			stats.IsTitleScreen = false;
			Application.LoadLevel("MainMenu");
		}
	}
}
