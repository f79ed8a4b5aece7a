/*
 * Spawns the scrolling play-field objects: coin or gem rows, power-ups, satellites, astronauts,
 * asteroids and black holes. Each kind has its own timer that Update advances only while Stats
 * reports a running, unpaused game. When a timer reaches its interval, the timer is reset and the
 * object is instantiated at x=255. The black hole also depends on the last coin moved by
 * CoinRotation and writes which side the warp exits on back into Stats.
 */
using UnityEngine;

public class ObjectGenerator : MonoBehaviour {

	private float camTop;
	private float camBottom;
	public float AsteroidInterval = 2.0f;
	public float BlackHoleInterval = 120.0f;
	public float PowerUpInterval = 30.0f;
	public float SatelliteInterval = 45.0f;
	public float AstronautInterval = 60.0f;

	public GameObject Coin;
	public GameObject Amethyst;
	public GameObject Emerald;
	public GameObject Sapphire;
	public GameObject Ruby;
	public GameObject Diamond;
	public GameObject Astronaut;
	public GameObject[] Asteroids = new GameObject[5];
	public GameObject BlackHole;
	public GameObject[] PowerUps = new GameObject[3];
	public GameObject Satellite;

	protected Stats stats;
	private float asteroidIntervalTimer = 0.0f;
	private float blackHoleIntervalTimer = 0.0f;
	private float powerUpIntervalTimer = 0.0f;
	private float satelliteIntervalTimer = 0.0f;
	private float astronautIntervalTimer = 0.0f;
	private Renderer coinRenderer;
	private float coinGeneratorTimer = 0.0f;
	private float coinInterval = 2.0f;

	void Start () {
		coinRenderer = Coin.GetComponent<Renderer>();

		// The vertical camera bounds are computed once here, from the main camera's orthographic
		// size, so later camera moves are not reflected in spawn heights.
		camTop = Camera.main.transform.position.y + Camera.main.orthographicSize;
		camBottom = Camera.main.transform.position.y - Camera.main.orthographicSize;

		stats = GameObject.Find("GameStats").GetComponent<Stats>();
	}
	
	void Update () {
		//Don't generate anything if we aren't playing
		if(!stats.IsRunning || stats.IsPaused) {
			return;
		}

		asteroidIntervalTimer += Time.deltaTime;
		blackHoleIntervalTimer += Time.deltaTime;
		powerUpIntervalTimer += Time.deltaTime;
		satelliteIntervalTimer += Time.deltaTime;
		astronautIntervalTimer += Time.deltaTime;
		coinGeneratorTimer += Time.deltaTime;

		//Generate coins
		if(coinGeneratorTimer > coinInterval) {
			// Random.Range with ints excludes the upper bound, so the result is -4..3, giving row
			// heights -80..60 in steps of 20; -60 and 60 are the heights the black-hole check
			// looks for.
			int height = Random.Range(-4, 4) * 20;
			GameObject coinPrefab = Coin;
			Quaternion coinRotation = Quaternion.Euler(90,0,0);
			// Distance is scaled by 30% per gem level, and the checks run in ascending order, so
			// the highest threshold passed wins; e.g. 4000 miles at GemLevel 2 gives
			// 4000*1.6=6400, so Amethyst.
			if(stats.CurrentMilesTraveled * (1f + (0.3f * stats.GemLevel)) > 5000f)
				coinPrefab = Amethyst;
			if(stats.CurrentMilesTraveled * (1f + (0.3f * stats.GemLevel)) > 10000f)
				coinPrefab = Emerald;
			if(stats.CurrentMilesTraveled * (1f + (0.3f * stats.GemLevel)) > 25000f)
				coinPrefab = Sapphire;
			if(stats.CurrentMilesTraveled * (1f + (0.3f * stats.GemLevel)) > 50000f)
				coinPrefab = Ruby;
			if(stats.CurrentMilesTraveled * (1f + (0.3f * stats.GemLevel)) > 75000f)
				coinPrefab = Diamond;
			// Coins past the first threshold are gems, and they spawn unrotated instead of at the
			// coin's 90° X rotation.
			if (stats.CurrentMilesTraveled * (1f + (0.3f * stats.GemLevel)) > 5000f)
				coinRotation = Quaternion.Euler(0, 0, 0);

			coinGeneratorTimer = 0.0f;
			for(int c = 0; c < 10; c++) {
				// Coins are spaced by the coin's full width (2*extents.x) plus 25, measured from
				// the Coin prefab's renderer even when a gem prefab is used.
				Instantiate(coinPrefab, new Vector3(255.0f + ((coinRenderer.bounds.extents.x * 2.0f + 25.0f) * c), height, 300.0f), coinRotation);
			}
		}

		//Generate power ups
		if(powerUpIntervalTimer >= PowerUpInterval) {
			powerUpIntervalTimer = 0.0f;
			// Power-ups are kept 15 units inside the camera's top and bottom edges; the other
			// spawns use the full range.
			Instantiate(PowerUps[Random.Range(0, PowerUps.Length)], new Vector3(255.0f, Random.Range(camBottom + 15, camTop - 15), 300.0f), Quaternion.identity);			
		}

		//Generate Satellite
		if(satelliteIntervalTimer >= SatelliteInterval) {
			satelliteIntervalTimer = 0.0f;
			Instantiate(Satellite, new Vector3(255.0f, Random.Range(camBottom, camTop), 300.0f), Quaternion.Euler(90,0,0));			
		}

		//Generate Astronaut
		if(astronautIntervalTimer >= AstronautInterval) {
			astronautIntervalTimer = 0.0f;
			Instantiate(Astronaut, new Vector3(255.0f, Random.Range(camBottom, camTop), 310.0f), Quaternion.identity);			
		}
		
		//Generate Asteroids
		if(asteroidIntervalTimer >= AsteroidInterval) {
			asteroidIntervalTimer = 0.0f;
			Instantiate(Asteroids[Random.Range(0, Asteroids.Length)], new Vector3(255.0f, Random.Range(camBottom, camTop), 300.0f), Quaternion.Euler(90, 0, 0));
		}
		
		//Generate warp zone
		if(blackHoleIntervalTimer >= BlackHoleInterval && CoinRotation.LastMovedCoin != null && (CoinRotation.LastMovedCoin.transform.position.y == -60.0f || CoinRotation.LastMovedCoin.transform.position.y == 60.0f)) {
			blackHoleIntervalTimer = 0.0f;
			Instantiate(BlackHole, new Vector3(255.0f, CoinRotation.LastMovedCoin.transform.position.y, 300.0f), Quaternion.identity);
			// The black hole shares the coin row's height, so a row at 60 sets the exit to the top
			// and a row at -60 to the bottom.
			stats.IsWarpZoneExitOnTop = (CoinRotation.LastMovedCoin.transform.position.y == 60.0f);
		}
	}
}
