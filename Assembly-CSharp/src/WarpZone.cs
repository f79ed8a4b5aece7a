using System;
using UnityEngine;

public class WarpZone : MonoBehaviour
{
	private Stats stats;
	private TextMesh WarpZoneText;
	private GameObject ship;
	public GameObject Coin;
	public GameObject WormHoleExit;
	private float screenTimer;
	private bool shipLaunched;
	private float warpZoneDuration;
	
	private Renderer coinRenderer;
	
	private GameObject topWormHoleGenerated;
	private GameObject bottomWormHoleGenerated;
	
	private float coinGenTimer;
	private bool coinsGenerated;
	private bool exitGenerated;
	
	void Awake()
	{
		GameObject gameStats = GameObject.Find("GameStats");
		//If we haven't started the game yet, then load the main menu.
		if(gameStats != null){
			stats = gameStats.GetComponent<Stats>();
		}else{
			// LoadLevel does not stop this frame, so stats stays null: this script stops until the
			// level changes.
			Application.LoadLevel("MainMenu");	
			enabled = false;
		}
		warpZoneDuration = UnityEngine.Random.Range(15f, 25f);
	}

	// Use this for initialization
	void Start ()
	{
		WarpZoneText = GameObject.Find("WarpZoneText").GetComponent<TextMesh>();
		ship = GameObject.Find("SpaceFighter");
		coinRenderer = Coin.GetComponent<Renderer>();
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		screenTimer += Time.deltaTime;
		coinGenTimer += Time.deltaTime;
		
		if(!coinsGenerated)
		{
			coinsGenerated = true;
			for(int i =0; i< 10; i++)
			{
				// Ten coins are laid out along x starting at 255. Each step is the coin's full
				// width plus 25, so for a coin 10 wide they sit at 255, 290, 325 and so on.
				GameObject.Instantiate(Coin, new Vector3(255f + ((coinRenderer.bounds.extents.x * 2) + 25) * i, 0,300), Quaternion.Euler(90f, 0, 0));
			}
		}

		if (screenTimer > 3) {
			//Make the text appear to fade out:
			if (WarpZoneText != null)
			{
				// The alpha drops by 0.008 per frame, so the fade's speed depends on the frame
				// rate. It takes about 125 frames.
				WarpZoneText.renderer.material.color = new Color(WarpZoneText.renderer.material.color.r, WarpZoneText.renderer.material.color.g, WarpZoneText.renderer.material.color.b, WarpZoneText.renderer.material.color.a - 0.008f);
				if(WarpZoneText.renderer.material.color.a <= 0.0f)
				{
					//Fade out complete, so destroy it.
					Destroy(WarpZoneText);
				}
			}
			
			// Exits appear only after the random 15 to 25 second duration set in Awake, and only
			// once CoinRotation.LastMovedCoin has been set.
			if(screenTimer > warpZoneDuration && CoinRotation.LastMovedCoin != null)
			{
				//Generate new worm holes once the ship has passed the current ones.
				if(topWormHoleGenerated != null){
					Vector3 topWormHolePosition = topWormHoleGenerated.transform.position;
					// The ship passing the top exit resets exitGenerated, which spawns a fresh
					// pair. The old pair is not destroyed here.
					if(topWormHolePosition.x<ship.transform.position.x)
					{
						exitGenerated = false;
					}
				}
				if(!exitGenerated)
				{
					exitGenerated = true;
					//Have the worm holes appear ahead of the ship, one above and one below.
					topWormHoleGenerated = (GameObject)Instantiate(WormHoleExit, new Vector3(255,50,300), Quaternion.identity);
					bottomWormHoleGenerated = (GameObject)Instantiate(WormHoleExit, new Vector3(255,-50,300), Quaternion.identity);
					if(stats.IsWarpZoneExitOnTop)
					{
						//Make the top worm hole the correct exit
						topWormHoleGenerated.GetComponent<WormHoleMovement>().CorrectExit = true;
					}else{
						bottomWormHoleGenerated.GetComponent<WormHoleMovement>().CorrectExit = true;	
					}
				}
			}
		}else{
			//The ship flies into the warp zone during the first seconds.
			if(!shipLaunched)
			{
				shipLaunched = true;
				if(stats.SoundEffectsOn)
					audio.Play();
			}
			// The ship is pushed right at 200 units per second only until x reaches -75, and only
			// during the first 3 seconds.
			if(ship.transform.position.x<-75)
			{
				ship.transform.Translate(200*Time.deltaTime,0,0);
			}
		}
	}
}
