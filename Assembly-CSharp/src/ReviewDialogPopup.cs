/*
 * Requests the review prompt 2 to 4 minutes after Start, then every 2 to 4 days, until the app is
 * reviewed or the count reaches 3.
 */
using UnityEngine;

public class ReviewDialogPopup : MonoBehaviour
{
	private Stats stats;

	private System.DateTime nextPopup;

	void Start()
	{
		stats = GameObject.Find ("GameStats").GetComponent<Stats> ();

		nextPopup = System.DateTime.Now.AddMinutes (Random.Range (2, 5));
	}

	void Update()
	{
		if (!stats.ReviewedApp && stats.ReviewNagCount < 3 && nextPopup < System.DateTime.Now)
		{
			// Only sets the flag; CrashScreen.OnGUI shows the dialog and raises the count.
			stats.ShowReviewDialog = true;
			nextPopup = System.DateTime.Now.AddDays (Random.Range (2, 5));
		}
	}
}
