/*
 * Handles clicks on two in-scene dialogs, remove-ads and review, by the name of the object under
 * the cursor. Hiding a dialog disables its renderer and its buttons' renderers and colliders, so
 * later raycasts can no longer hit them. Yes on remove-ads requests the "remove_ads" purchase, and
 * Yes on review opens the rating and sets Stats.ReviewedApp, which ReviewDialogPopup checks. The
 * ads choices also start a short timer that blocks clicks.
 */
using UnityEngine;

public class RemoveAdsButtons : MonoBehaviour
{
	Ray ray;
	RaycastHit hit;
	Stats stats;

	private GameObject ads;
	private GameObject review;

	private GameObject adsYes;
	private GameObject adsNo;
	private GameObject reviewYes;
	private GameObject reviewNo;

	private GoogleBilling billing;
	private GooglePlayService playService;

	private float clickTimer;

	void Awake ()
	{
		stats = GameObject.Find ("GameStats").GetComponent<Stats> ();
		ads = GameObject.Find ("RemoveAdsDialog");
		review = GameObject.Find ("ReviewDialog");

		adsYes = GameObject.Find ("RemoveAdsDialogYes");
		adsNo = GameObject.Find ("RemoveAdsDialogNo");
		reviewYes = GameObject.Find ("ReviewDialogYes");
		reviewNo = GameObject.Find ("ReviewDialogNo");

		billing = GameObject.Find ("GoogleBilling").GetComponent<GoogleBilling> ();
		playService = GameObject.Find ("GooglePlayService").GetComponent<GooglePlayService> ();
	}

	void Update ()
	{
		// The 0.05 s pause after an ads choice counts down on every frame.
		if (clickTimer > 0)
			clickTimer -= Time.deltaTime;

		// No clicks are handled until billing setup completes; GetMouseButtonUp is true only on
		// the release frame, so one click acts once.
		if (billing.SetupComplete && Input.GetMouseButtonUp (0))
		{
			// At 60 frames per second a 0.05 timer drops through 0.034, 0.018 and 0.002, and
			// clicks are accepted again on the fourth frame at -0.014.
			if (clickTimer <= 0)
			{
				ray = Camera.main.ScreenPointToRay (Input.mousePosition);

				if (Physics.Raycast (ray, out hit))
				{
					if (hit.transform.name == "RemoveAdsDialogNo")
					{
						clickTimer = 0.05f;

						ads.renderer.enabled = false;

						adsYes.renderer.enabled = false;
						adsYes.collider.enabled = false;
						adsNo.renderer.enabled = false;
						adsNo.collider.enabled = false;
						
					}
					else if (hit.transform.name == "RemoveAdsDialogYes")
					{
						clickTimer = 0.05f;

						// The purchase is only requested here, and the dialog hides whatever its
						// outcome.
						billing.requestPurchase ("remove_ads");

						ads.renderer.enabled = false;

						adsYes.renderer.enabled = false;
						adsYes.collider.enabled = false;
						adsNo.renderer.enabled = false;
						adsNo.collider.enabled = false;

					}
					else if (hit.transform.name == "ReviewDialogNo")
					{
						review.renderer.enabled = false;

						
						reviewYes.renderer.enabled = false;
						reviewYes.collider.enabled = false;
						reviewNo.renderer.enabled = false;
						reviewNo.collider.enabled = false;
					}
					else if (hit.transform.name == "ReviewDialogYes")
					{
						Debug.Log ("Hit review dialog yes.");
						
						playService.RateApplication ();
						
						review.renderer.enabled = false;
						
						
						reviewYes.renderer.enabled = false;
						reviewNo.renderer.enabled = false;
						
						reviewYes.collider.enabled = false;
						reviewNo.collider.enabled = false;

						// Once set, ReviewDialogPopup no longer requests the review dialog.
						stats.ReviewedApp = true;
					}
				}
			}
		}
	}
}
