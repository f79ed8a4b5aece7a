/*
 * Runs once when the crash screen loads after a run. Start adds the run's coins, distance and play
 * time to the lifetime totals in Stats, raises high scores, fills the result texts, unlocks
 * achievements, bumps the remove-ads nag count and calls Save. OnGUI raycasts mouse presses to set
 * the PlayAgain and MainMenu flags, which Update handles. OnGUI also shows the review ModalDialog
 * when Stats.ShowReviewDialog is set, with this object receiving the button callbacks.
 */
using UnityEngine;

public class CrashScreen : MonoBehaviour, IModalDialogUser
{
	Ray ray;
	RaycastHit hit;

	protected GUITexture crashIcon;
    protected TextMesh coins;
    protected TextMesh distance;
    protected TextMesh totalCoins;
    protected TextMesh totalDistance;
    protected Stats stats;

	private GooglePlayService playService;

	private bool playAgainClicked = false;
	private bool mainMenuClicked = false;

	private GameObject removeAdsDialog;
	private GameObject removeAdsDialogYes;
	private GameObject removeAdsDialogNo;

	private GoogleBilling billing;	

    void Start ()
	{
		billing = GameObject.Find ("GoogleBilling").GetComponent<GoogleBilling> ();
        crashIcon = GameObject.Find("CrashIcon").GetComponent<GUITexture>();
        coins = GameObject.Find("CoinsValue").GetComponent<TextMesh>();
        distance = GameObject.Find("DistanceValue").GetComponent<TextMesh>();
        totalCoins = GameObject.Find("LifetimeCoinsValue").GetComponent<TextMesh>();
        totalDistance = GameObject.Find("LifetimeDistanceValue").GetComponent<TextMesh>();

        var statsGameObject = GameObject.Find("GameStats");

		removeAdsDialog = GameObject.Find ("RemoveAdsDialog");
		removeAdsDialogYes = GameObject.Find ("RemoveAdsDialogYes");
		removeAdsDialogNo = GameObject.Find ("RemoveAdsDialogNo");

		playService = GameObject.Find ("GooglePlayService").GetComponent<GooglePlayService> ();

        // Without GameStats there are no run figures, so it returns to the main menu; disabling
        // the script stops Update and OnGUI, and the return leaves all totals untouched.
        if (statsGameObject != null)
        {
            stats = statsGameObject.GetComponent<Stats>();
        }
        else
        {
            Application.LoadLevel("MainMenu");
            enabled = false;
            return;
        }

        // Start runs once per crash screen, so each run is added once: a lifetime total of 120
        // miles plus a 30-mile run gives 150.
        stats.TotalMilesTraveled += stats.CurrentMilesTraveled;
        stats.TotalCoins += stats.CurrentCoins;
        stats.TotalTimePlayed += stats.CurrentGamePlayTime;
		stats.TotalCrashes++;

        // Strict less-than, so a tie keeps the existing high score.
        if( stats.HighScoreDistance < stats.CurrentMilesTraveled )
        {
            stats.HighScoreDistance = stats.CurrentMilesTraveled;
        }

        if( stats.HighScoreCoins < stats.CurrentCoins )
        {
            stats.HighScoreCoins = stats.CurrentCoins;
        }

        if( coins != null && stats != null )
        {
            coins.text = stats.CurrentCoins.ToString();
        }

        if( distance != null && stats != null )
        {            
            // A distance of 12.6 is shown as "13 Miles".
            distance.text = Mathf.RoundToInt(stats.CurrentMilesTraveled) + " Miles";
        }

        if( totalCoins != null && stats != null )
        {
            totalCoins.text = stats.TotalCoins.ToString();
        }

        if( totalDistance != null && stats != null )
        {
            totalDistance.text = Mathf.RoundToInt(stats.TotalMilesTraveled) + " Miles";
        }

        stats.currentSavesUsed = 1;

		// On an 800x480 screen this gives x -350, y -240, width 200, height 240.
		crashIcon.pixelInset = new Rect(-Screen.width/2 + 50, -Screen.height/2, Screen.width/4, Screen.height/2);
		
		
		// check for achievements
		
		if (!stats.AchievedNotInItForTheRevolution && stats.TotalCoins >= 1000000)
		{
			stats.AchievedNotInItForTheRevolution = true;
		}
		
		
		if (!stats.AchievedIExpectToBeWellPaid && stats.TotalCoins >= 2500000)
		{
			stats.AchievedIExpectToBeWellPaid = true;
		}
		
		
		if (!stats.AchievedEveryDayImHustlin && stats.TotalCoins >= 5000000)
		{
			stats.AchievedEveryDayImHustlin = true;
		}
		
		
		// The coin achievements test lifetime totals, but the distance tiers test only this run's
		// distance; each check is separate, so a 60000-mile run sets Amethyst, Emerald and
		// Sapphire at once.
		if (!stats.AchievedAmethystLevel && stats.CurrentMilesTraveled >= 10000f)
		{
			stats.AchievedAmethystLevel = true;
		}
		
		
		if (!stats.AchievedEmeraldLevel && stats.CurrentMilesTraveled >= 25000f)
		{
			stats.AchievedEmeraldLevel = true;
		}
		
		
		if (!stats.AchievedSapphireLevel && stats.CurrentMilesTraveled >= 50000f)
		{
			stats.AchievedSapphireLevel = true;
		}
		
		
		if (!stats.AchievedDiamondLevel && stats.CurrentMilesTraveled >= 75000f)
		{
			stats.AchievedDiamondLevel = true;
		}
		
		
		if (!stats.AchievedBlackDiamondLevel && stats.CurrentMilesTraveled >= 100000f)
		{
			stats.AchievedBlackDiamondLevel = true;
		}

		// The nag count stops rising at 3 and is not raised once ads are removed.
		if (!billing.AdsRemoved && stats.RemoveAdNagCount < 3)
		{
			stats.RemoveAdNagCount ++;
		}

        // Saves only after totals, high scores, achievements and nag count are all updated.
        stats.Save();
    }

	void Update()
	{
		// The flags are cleared before acting, so each click loads a level only once.
		if (playAgainClicked)
		{
			playAgainClicked = false;
			
			// The per-run counters are zeroed before the next run, so the next crash screen adds
			// only the new run's figures.
			stats.CurrentCoins = 0;
			stats.CurrentMilesTraveled = 0;
			stats.CurrentGamePlayTime = 0;
			
			stats.IsRunning = true;
			
			stats.CurrentShieldsUpDuration = 0.0f;
			stats.currentSavesUsed = 1;
			stats.IsShieldUp = true;
			
			Application.LoadLevel ("Game");
		}
		
		if (mainMenuClicked)
		{
			mainMenuClicked = false;
			Application.LoadLevel("MainMenu");
		}
	}

	void OnGUI()
	{
		// The flag is cleared at once because OnGUI can run several times per frame, so each
		// request shows the dialog once.
		if (stats.ShowReviewDialog)
		{
			stats.ShowReviewDialog = false;

			// ReviewDialogPopup stops requesting the dialog once this count reaches 3.
			stats.ReviewNagCount ++;

			MonoSingleton<ModalDialog>.Instance.Show ("We hope you've enjoyed our game, please rate and review us!",
			                                          "Not Now",
			                                          "Yes, Please",
			                                          this, "rateUs");

			stats.Save();
		}

		// GetMouseButton is true while the button is held; both flags are reassigned on every hit,
		// so touching any other object clears both.
		if (Input.GetMouseButton (0))
		{
			ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			if (Physics.Raycast (ray, out hit))
			{
				playAgainClicked = hit.transform.name == "PlayAgain";

				mainMenuClicked = hit.transform.name == "MainMenu";
			}
		}

		// Called on every OnGUI pass so the dialog is drawn and handles its input.
		MonoSingleton<ModalDialog>.Instance.ModalDialogGui ();
    }

	public void ModalSelectedButton1 (string id)
	{
		if (id == "rateUs")
		{
		}
	}

	/// <summary>
	/// Only button 2 with id "rateUs" triggers an action: it opens the app rating.
	/// </summary>
	public void ModalSelectedButton2 (string id)
	{
		if (id == "rateUs")
		{
			playService.RateApplication();
		}
	}

	public void ModalSelectedButton3 (string id)
	{
	}
}
