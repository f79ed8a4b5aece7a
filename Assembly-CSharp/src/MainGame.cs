/*
 * Runs the in-game HUD, pause flow and ship progress each frame. Awake caches the shared Stats
 * object and scene UI, and Update then handles, in order: pausing, a three-second resume
 * countdown, a daily-play streak, the ship's intro flight, and the speed and distance readouts.
 * Pause state lives in stats.IsPaused, while pauseCounterRunning and pauseTimer drive the
 * countdown. If no GameStats object exists, the scene loads MainMenu and disables this component.
 */
using UnityEngine;
using System;

public class MainGame : MonoBehaviour {

	private Ray ray;
	private RaycastHit hit;
	private GameObject ship;
	private Renderer pausedUI;
	private Renderer One, Two, Three;

	public AudioClip ShieldUpSound;

	private bool IsIntro = true;

	protected GUIText coins;
	protected GUIText distance;

	private bool shipLaunched;

	private Stats stats;
    private GoogleBilling billing;
    private TextMesh speed;

	public AudioClip ShipRunningSound;

	void Awake()	{
		GameObject gameStats = GameObject.Find("GameStats");
		if(gameStats != null)
		{
			stats = gameStats.GetComponent<Stats>();
		}
		else	{
			// Disabling stops Update, which dereferences stats on every frame, from running in
			// this scene.
			Application.LoadLevel("MainMenu");
			enabled = false;
		}

        billing = GameObject.Find("GoogleBilling").GetComponent<GoogleBilling>();

		coins   = GameObject.Find("CoinsValue").GetComponent<GUIText>();
		distance = GameObject.Find("MilesValue").GetComponent<GUIText>();
        speed = GameObject.Find("Speed").GetComponent<TextMesh>();
		GameObject pauseButton = GameObject.Find("PauseButton");
		// Puts the pause button 20 units left of the right edge and 20 up from the bottom edge, in
		// world space.
		pauseButton.transform.position = new Vector3(Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth, Camera.main.pixelHeight,0)).x - 20, Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth, 0,0)).y + 20, 0);

		GameObject astronautsCounter = GameObject.Find("AstronautCounter");
		// Puts the astronaut counter 10 units right and 30 up from the bottom-left corner.
		astronautsCounter.transform.position = new Vector3(Camera.main.ScreenToWorldPoint(new Vector3(0, 0,0)).x + 10, Camera.main.ScreenToWorldPoint(new Vector3(0, 0,0)).y + 30, 0);
		pausedUI = GameObject.Find("PausedUI").GetComponent<Renderer>();
		One = GameObject.Find ("One").GetComponent<Renderer>();
		Two = GameObject.Find ("Two").GetComponent<Renderer>();
		Three = GameObject.Find ("Three").GetComponent<Renderer>();

	}

	void Start () {
		ship = GameObject.Find("SpaceFighter");
        if(billing.AdsRemoved) {
            AdMobAndroid.destroyBanner();
        }
	}

	private bool pauseClicked = false;
	private float pauseTimer  = 0f;
	private bool pauseCounterRunning = false;
	void Update () {
		//Want to show the pausedUI -dependant on gamePaused bool
        if(stats.SavePressed) {
            stats.IsPaused = true;
            stats.SavePressed = false;
            pauseCounterRunning = true;
            pauseTimer = 3;
        }
		// Clicks are ignored during the countdown, and a click that hits nothing leaves
		// pauseClicked unchanged.
		if (Input.GetMouseButtonUp(0) && !pauseCounterRunning)
		{
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);		
			if (Physics.Raycast(ray, out hit))		{
				pauseClicked = (hit.transform.name == "PauseButton");
			}
			
		}
		if (pauseTimer > 0) {
			pauseTimer -= Time.deltaTime;
		}

		if(pauseClicked || Input.GetKeyDown(KeyCode.Escape))		{
			pauseClicked = false;
			audio.Stop();
			// The first press pauses; a press while paused starts the countdown instead of
			// resuming at once, and Escape during the countdown restarts it at 3.
			if(!stats.IsPaused) {
                stats.IsPaused = true;
			}
			else		{
                pauseCounterRunning = true;
				pauseTimer = 3;
			}
		}
		pausedUI.enabled = stats.IsPaused && !pauseCounterRunning;
		// A timer in (2,3] shows Three, (1,2] shows Two and (0,1] shows One, so 1.4 shows Two.
		if (pauseTimer > 2) {
			One.enabled = false;
			Two.enabled = false;
			Three.enabled = true;
		}
		else if(pauseTimer > 1) {
			One.enabled = false;
			Two.enabled = true;
			Three.enabled = false;
		}
		else if(pauseTimer > 0) {
			One.enabled = true;
			Two.enabled = false;
			Three.enabled = false;
		}
        if(stats.IsPaused && pauseCounterRunning && pauseTimer <= 0) {
			pauseCounterRunning = false;
            stats.IsPaused = false;
			One.enabled = false;
			Two.enabled = false;
			Three.enabled = false;
		}

		if(!stats.AchievedCommittment) {
			// If the last play was 1 to 2 days ago, the streak grows; after more than 2 days it
			// resets to 1. Updating LastPlayedDate stops this per-frame check from counting the
			// same day twice.
			if(stats.LastPlayedDate.AddDays(1.0d) < System.DateTime.Now && stats.LastPlayedDate.AddDays(2.0d) >= System.DateTime.Now) {
				stats.LastPlayedDate = System.DateTime.Now;
				stats.ConsecutiveDaysPlayed++;
			}
			else if( stats.LastPlayedDate.AddDays(2.0d) < System.DateTime.Now ){
				stats.LastPlayedDate = System.DateTime.Now;
				stats.ConsecutiveDaysPlayed = 1;
			}
		}

		// A streak of 31 days sets the flag, which also ends the streak tracking above.
		if(!stats.AchievedCommittment && stats.ConsecutiveDaysPlayed > 30) {
			stats.AchievedCommittment = true;
		}

        if(!stats.IsPaused) {
			stats.CurrentGamePlayTime += Time.deltaTime;

            if (stats.IsBoost) {
                // Boost shows double speed, matching the doubled distance gain below.
                speed.text = Mathf.RoundToInt(stats.CurrentSpeed * 2).ToString();
            } else {
			    speed.text = Mathf.RoundToInt(stats.CurrentSpeed).ToString();
            }

            //Want to run the intro animation first and then we can do the rest of the logic
			if(IsIntro) {

				//Play ship sound when moving
				if(!shipLaunched) {
					shipLaunched = true;
					if(stats.SoundEffectsOn) {
						audio.Play();
					}
				}
					
				// The ship flies right at 350 units per second until x reaches -75, then the run
				// starts at speed 100.
				ship.transform.Translate(350 * Time.deltaTime, 0, 0, Space.World);

				if(ship.transform.position.x >= -75) {
					stats.CurrentSpeed = 100.0f;
					IsIntro = false;
					stats.IsRunning = true;
				}
			}
			else if(stats.IsRunning) {

				// Restarts the looping run sound whenever it stops, for example after a pause
				// stopped the audio.
				if(!audio.isPlaying && stats.SoundEffectsOn && !stats.IsPaused) {
					Debug.Log("playing");
					audio.clip = ShipRunningSound;
					audio.loop = true;
					audio.Play();
				}

				// Distance grows by speed/10 per second: at speed 100 that is 10 per second, or 20
				// with boost.
				stats.CurrentMilesTraveled += (stats.CurrentSpeed / 10) * Time.deltaTime;

                if (stats.IsBoost) {
                    stats.CurrentMilesTraveled += (stats.CurrentSpeed / 10) * Time.deltaTime;
                }
			}

			if(distance != null && stats != null) {
				distance.text = (Mathf.RoundToInt(stats.CurrentMilesTraveled) + " M");
			}
			if(coins != null && stats != null) {
				coins.text = stats.CurrentCoins + " Coins";
			}
		}
	}

	void OnGUI () {
	}

}
