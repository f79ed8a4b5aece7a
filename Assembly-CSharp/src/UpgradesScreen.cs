/*
 * Runs an upgrade shop with four upgrades (shield, boost, magnet, gem), each raised up to level 5
 * and shown as a row of five diamond objects. OnGUI raycasts a released mouse click and sets a
 * click flag from the name of the object hit. The next Update spends coins on that upgrade, raises
 * its level in the shared Stats and rebuilds its row through FillUpgrade, which also refreshes
 * every text label via UpdateValues. Changes stay in Stats memory until Save runs when the screen
 * is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradesScreen  : MonoBehaviour{

	/// <summary>
	/// X positions of the five diamond slots, left to right, shared by every row; each row takes
	/// its Y from one of the four Y fields below.
	/// </summary>
	public float FirstDiamondX ;
	public float SecondDiamondX ;
	public float ThirdDiamondX ;
	public float FourthDiamondX ;
	public float FifthDiamondX ;
	public float ShieldDiamondY ;
	public float BoostDiamondY ;
	public float MagnetDiamondY ;
	public float GemDiamondY ;
	public GameObject FilledDiamond;
	public GameObject NotFilledDiamond;

	private Stats stats;
	private Ray ray = new Ray();
	private RaycastHit hit;
	/// <summary>
	/// OnGUI sets these flags and the next Update consumes and clears them, so each click triggers
	/// at most one purchase attempt.
	/// </summary>
	private bool ShieldUpgradeClicked;
	private bool BoostUpgradeClicked;
	private bool MagnetUpgradeClicked;
	private bool GemUpgradeClicked;
	/// <summary>
	/// Spawned diamonds per row, keyed by the row's Y value; the four Y fields must differ or two
	/// rows would share one entry.
	/// </summary>
	private Dictionary<float,GameObject[]> diamonds = new Dictionary<float,GameObject[]>();
	protected GUIText coins = null;
	protected TextMesh shieldValue = null;
	protected TextMesh boostValue = null;
	protected TextMesh magnetValue = null;
	protected TextMesh gemValue = null;
	// Use this for initialization
	void Start () {
		stats = GameObject.Find("GameStats").GetComponent<Stats>();
		coins = GameObject.Find("CoinsValue").GetComponent<GUIText>();
		shieldValue = GameObject.Find("ShieldDurationValue").GetComponent<TextMesh>();
		boostValue = GameObject.Find("BoostDurationValue").GetComponent<TextMesh>();
		magnetValue = GameObject.Find("MagnetDurationValue").GetComponent<TextMesh>();
		gemValue = GameObject.Find("GemDistanceValue").GetComponent<TextMesh>();
		FillUpgrade(stats.ShieldLevel,ShieldDiamondY);
		FillUpgrade(stats.BoostLevel,BoostDiamondY);
		FillUpgrade(stats.MagnetLevel,MagnetDiamondY);
		FillUpgrade(stats.GemLevel,GemDiamondY);
		UpdateValues();
	}

	/// <summary>
	/// Each label shows the price of that upgrade's next level, 10^(2+level): at level 2 it shows
	/// 10000.
	/// </summary>
	private void UpdateValues()
	{
				coins.text = stats.TotalCoins.ToString();
				shieldValue.text = Mathf.Pow(10,2 +stats.ShieldLevel).ToString();
				boostValue.text = Mathf.Pow(10,2 +stats.BoostLevel).ToString();
				magnetValue.text = Mathf.Pow(10,2 +stats.MagnetLevel).ToString();
				gemValue.text = Mathf.Pow(10,2 +stats.GemLevel).ToString();
	}

	/// <summary>
	/// Destroys the diamonds spawned earlier for this Y, then spawns five new ones. The first
	/// 'level' slots use FilledDiamond and the rest NotFilledDiamond, so level 3 gives three filled
	/// and two empty. All sit at depth 10 and are tilted -67.5 degrees about X.
	/// </summary>
	private void FillUpgrade(int level,float y)
	{
		if(diamonds.ContainsKey(y))
		{
			foreach(GameObject go in diamonds[y])
			{
				Destroy(go);
			}
			diamonds.Remove(y);
		}
		GameObject[] clones = new GameObject[5];
		// Only levels 1 through 5 have a case; any other level spawns nothing and stores an array
		// of nulls.
		switch(level)
		{
		case 1:
			clones[0] = (GameObject)Instantiate(FilledDiamond, new Vector3(FirstDiamondX,y,10), Quaternion.Euler(-67.5f, 0, 0));
			clones[1] = (GameObject)Instantiate(NotFilledDiamond, new Vector3(SecondDiamondX,y,10), Quaternion.Euler(-67.5f, 0, 0));
			clones[2] = (GameObject)Instantiate(NotFilledDiamond, new Vector3(ThirdDiamondX,y,10), Quaternion.Euler(-67.5f, 0, 0));
			clones[3] = (GameObject)Instantiate(NotFilledDiamond, new Vector3(FourthDiamondX,y,10), Quaternion.Euler(-67.5f, 0, 0));
			clones[4] = (GameObject)Instantiate(NotFilledDiamond, new Vector3(FifthDiamondX,y,10), Quaternion.Euler(-67.5f, 0, 0));
			
			break;
		case 2:
			clones[0] = (GameObject)Instantiate(FilledDiamond, new Vector3(FirstDiamondX,y,10), Quaternion.Euler(-67.5f, 0, 0));
			clones[1] = (GameObject)Instantiate(FilledDiamond, new Vector3(SecondDiamondX,y,10), Quaternion.Euler(-67.5f, 0, 0));
			clones[2] = (GameObject)Instantiate(NotFilledDiamond, new Vector3(ThirdDiamondX,y,10), Quaternion.Euler(-67.5f, 0, 0));
			clones[3] = (GameObject)Instantiate(NotFilledDiamond, new Vector3(FourthDiamondX,y,10), Quaternion.Euler(-67.5f, 0, 0));
			clones[4] = (GameObject)Instantiate(NotFilledDiamond, new Vector3(FifthDiamondX,y,10), Quaternion.Euler(-67.5f, 0, 0));
			break;
		case 3:
			clones[0] = (GameObject)Instantiate(FilledDiamond, new Vector3(FirstDiamondX,y,10), Quaternion.Euler(-67.5f, 0, 0));
			clones[1] = (GameObject)Instantiate(FilledDiamond, new Vector3(SecondDiamondX,y,10), Quaternion.Euler(-67.5f, 0, 0));
			clones[2] = (GameObject)Instantiate(FilledDiamond, new Vector3(ThirdDiamondX,y,10), Quaternion.Euler(-67.5f, 0, 0));
			clones[3] = (GameObject)Instantiate(NotFilledDiamond, new Vector3(FourthDiamondX,y,10), Quaternion.Euler(-67.5f, 0, 0));
			clones[4] = (GameObject)Instantiate(NotFilledDiamond, new Vector3(FifthDiamondX,y,10), Quaternion.Euler(-67.5f, 0, 0));
			break;
		case 4:
			clones[0] = (GameObject)Instantiate(FilledDiamond, new Vector3(FirstDiamondX,y,10), Quaternion.Euler(-67.5f, 0, 0));
			clones[1] = (GameObject)Instantiate(FilledDiamond, new Vector3(SecondDiamondX,y,10), Quaternion.Euler(-67.5f, 0, 0));
			clones[2] = (GameObject)Instantiate(FilledDiamond, new Vector3(ThirdDiamondX,y,10), Quaternion.Euler(-67.5f, 0, 0));
			clones[3] = (GameObject)Instantiate(FilledDiamond, new Vector3(FourthDiamondX,y,10), Quaternion.Euler(-67.5f, 0, 0));
			clones[4] = (GameObject)Instantiate(NotFilledDiamond, new Vector3(FifthDiamondX,y,10), Quaternion.Euler(-67.5f, 0, 0));
			break;
		case 5:
			clones[0] = (GameObject)Instantiate(FilledDiamond, new Vector3(FirstDiamondX,y,10), Quaternion.Euler(-67.5f, 0, 0));
			clones[1] = (GameObject)Instantiate(FilledDiamond, new Vector3(SecondDiamondX,y,10), Quaternion.Euler(-67.5f, 0, 0));
			clones[2] = (GameObject)Instantiate(FilledDiamond, new Vector3(ThirdDiamondX,y,10), Quaternion.Euler(-67.5f, 0, 0));
			clones[3] = (GameObject)Instantiate(FilledDiamond, new Vector3(FourthDiamondX,y,10), Quaternion.Euler(-67.5f, 0, 0));
			clones[4] = (GameObject)Instantiate(FilledDiamond, new Vector3(FifthDiamondX,y,10), Quaternion.Euler(-67.5f, 0, 0));
			break;

		}

		//store the objects we just instanted.
		diamonds.Add(y,clones);
		// Recording the clones lets the next call for this row destroy them before spawning
		// replacements.
		UpdateValues();
	}
	// Update is called once per frame
	void Update () {
		//Upgrade the shield and save the stats
		if(ShieldUpgradeClicked && stats.ShieldLevel<5)
		{
			var nextLevelCost = Mathf.Pow(10,2 + stats.ShieldLevel);
			Debug.Log("CurrentCost: " + nextLevelCost.ToString());
			// Purchase needs strictly more coins than the cost, so exactly 1000 coins cannot buy
			// the 1000-coin level. The cost is 10^(2+level): level 1 costs 1000, level 3 costs
			// 100000.
			if(stats.TotalCoins>nextLevelCost)
			{
				// Mathf.Pow returns a float, so the cost is rounded to an int before it is taken
				// from TotalCoins.
				stats.TotalCoins -= Mathf.RoundToInt(nextLevelCost);
				stats.ShieldLevel++;
				FillUpgrade(stats.ShieldLevel,ShieldDiamondY);
			}
		}
		//Upgrade the boost and save the stats.
		if(BoostUpgradeClicked && stats.BoostLevel<5)
		{
			// Boost, magnet and gem repeat the shield steps. Each block is checked on its own, but
			// a raycast sets at most one flag to true because an object has only one name.
			var nextLevelCost = Mathf.Pow(10,2 + stats.BoostLevel);
			if(stats.TotalCoins>nextLevelCost)
			{
				stats.TotalCoins -= Mathf.RoundToInt(nextLevelCost);
				stats.BoostLevel++;
				FillUpgrade(stats.BoostLevel,BoostDiamondY);
			}
		}
		//Upgrade the Magnet and save the stats.
		if(MagnetUpgradeClicked && stats.MagnetLevel<5)
		{
			var nextLevelCost = Mathf.Pow(10,2 + stats.MagnetLevel);
			if(stats.TotalCoins>nextLevelCost)
			{
				stats.TotalCoins -= Mathf.RoundToInt(nextLevelCost);
				stats.MagnetLevel++;
				FillUpgrade(stats.MagnetLevel,MagnetDiamondY);
			}
		}
		//Upgrade the Gem Spawner and save the stats.
		if(GemUpgradeClicked && stats.GemLevel<5)
		{
			var nextLevelCost = Mathf.Pow(10,2 + stats.GemLevel);
			if(stats.TotalCoins>nextLevelCost)
			{
				stats.TotalCoins -= Mathf.RoundToInt(nextLevelCost);
				stats.GemLevel++;
				FillUpgrade(stats.GemLevel,GemDiamondY);
			}
		}

		// Flags clear every frame whether or not a purchase happened, so a click made without
		// enough coins is dropped.
		ShieldUpgradeClicked = false;
		BoostUpgradeClicked = false;
		MagnetUpgradeClicked = false;
		GemUpgradeClicked = false;
	}

	void OnGUI() {
		//Determine which upgrade they clicked on by raycasting onto the name of the cube in the scene	
		if (Input.GetMouseButtonUp(0)){
			// GetMouseButtonUp stays true for the whole frame and OnGUI can run several times per
			// frame, so this raycast may repeat; it only reassigns the same flags.
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit))
			{
				// Names are compared exactly, so the clickable objects in the scene must carry
				// these names.
				ShieldUpgradeClicked = hit.transform.name == "ShieldUpgrade";
				BoostUpgradeClicked = hit.transform.name == "BoostUpgrade";
				MagnetUpgradeClicked = hit.transform.name == "MagnetUpgrade";
				GemUpgradeClicked = hit.transform.name == "GemUpgrade";
			}
		}
	}

	/// <summary>
	/// Purchases in Update change Stats only in memory; this is where they are written out.
	/// </summary>
	void OnDestroy()
	{
		//Save the stats when this screen unloads.
		stats.Save();	
	}

}
