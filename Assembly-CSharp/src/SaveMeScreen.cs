/*
 * Runs the save-me prompt after a crash, where a click spends astronauts to resume the run. OnGUI
 * turns mouse clicks into flags through a raycast, and Update consumes those flags. When the
 * player is short of astronauts, Update sets needToBuy, and OnGUI then opens a yes/no/cancel
 * dialog. Choosing yes requests a matching pack from GoogleBilling. The PurchasedSku callback
 * raises the prompt again while a shortfall remains. If the timer runs out or Skip is clicked, the
 * CrashReport scene is loaded.
 */
using UnityEngine;
using System;
using System.Threading;

public class SaveMeScreen : MonoBehaviour, IModalDialogUser, IGoogleBilling {
	public float SecondsToShow = 3.0f;

	private Ray ray;
	private RaycastHit hit;
	private float showTimer = 0.0f;
	private bool SaveMeClicked = false;
	private TextMesh cost;
	private Stats stats;
	private GoogleBilling billing;
	private bool SkipClicked = false;
	private bool needToBuy = false;
	private bool doneBuying = true;

	void Start () {
		stats = GameObject.Find("GameStats").GetComponent<Stats>();
		billing = GameObject.Find("GoogleBilling").GetComponent<GoogleBilling>();
		cost = GetComponentInChildren<TextMesh>();
		cost.renderer.material.color = Color.black;
		// The cost is 3 astronauts per save already used; for example, after 2 saves the label
		// reads "x 6".
		cost.text = "x " + (stats.currentSavesUsed * 3).ToString();
	}

	void Update () {
		showTimer += Time.deltaTime;
		// When astronauts are short, a click raises the purchase prompt instead.
		if(SaveMeClicked && stats.CurrentAstronauts < stats.currentSavesUsed * 3) {
			SaveMeClicked = false;
			needToBuy = true;
		}
		if(SaveMeClicked && stats.CurrentAstronauts >= stats.currentSavesUsed * 3) {
			SaveMeClicked = false;
			// Resuming deducts the cost, restores the speed saved at the crash, gives 3 seconds of
			// SafePeriod and increments currentSavesUsed, so the next save costs 3 more.
			stats.CurrentAstronauts -= stats.currentSavesUsed * 3;
			stats.CurrentSpeed = stats.SavedCurrentSpeed;
			stats.SafePeriod = 3f;
			stats.currentSavesUsed ++;
			stats.IsRunning = true;
			stats.SavePressed = true;
			Destroy(this.gameObject);
		}
		
		// showTimer counts from the first Update, so the screen closes after SecondsToShow unless
		// a save has already destroyed it.
		if(showTimer > SecondsToShow || SkipClicked) {
			Application.LoadLevel("CrashReport");
			Destroy(this.gameObject);
		}
	}
	
	void OnGUI() {
		if(Input.GetMouseButtonUp(0) && doneBuying) {
			ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			if(Physics.Raycast(ray, out hit)) {
				// Both flags are overwritten on every raycast hit, so clicking any other collider
				// clears them.
				SaveMeClicked = hit.transform.name.Contains("SaveMeScreen");
				SkipClicked = hit.transform.name.Contains("Skip");
			}
		}

		if(needToBuy) {
			needToBuy = false;
			int needed = this.stats.currentSavesUsed * 3;
			int have = this.stats.CurrentAstronauts;
			int diff = needed - have;
			int purchase = 0;

			// The offered pack is the smallest one covering the shortfall; for example, needing 6
			// while holding 2 gives diff 4 and a 5-pack, and diff 9 gives an 11-pack.
			if(diff <= 5 && diff >= 0) {
				purchase = 5;
			} else if(diff <= 11) {
				purchase = 11;
			} else if(diff <= 25) {
				purchase = 25;
			} else if(diff <= 100) {
				purchase = 100;
			}

			ModalDialog.Instance.ShowYesNoCancel("You need " + diff + " more astronauts to continue, purchase " + purchase.ToString() + " more?", this, "id_yesnocancel");
		}

		ModalDialog.Instance.ModalDialogGui ();
	}

	public void ModalSelectedButton1(string id) {
		if (id == "id_yesnocancel") {
			int needed = this.stats.currentSavesUsed * 3;
			int have = this.stats.CurrentAstronauts;
			int diff = needed - have;
			
			// The SKU thresholds mirror those in OnGUI, so the pack requested matches the one
			// named in the dialog.
			if(diff <= 5) {
				//Purchase 5 pack
				billing.requestPurchase("five_pack_astronauts", this);
			} else if(diff <= 11) {
				//Purchase 11 pack
				billing.requestPurchase("eleven_pack_astronauts", this);
			} else if(diff <= 25) {
				//Purchase 25 pack
				billing.requestPurchase("twentyfive_pack_astronauts", this);
			} else if(diff <= 100) {
				//Purchase 100 pack
				billing.requestPurchase("onehundred_pack_astronauts", this);
			}

			// The wait blocks the calling thread, polling every 500 ms until the billing action
			// finishes.
			while(billing.isAsyncActionInProgress()) {
				Debug.Log("Sleeping");
				Thread.Sleep(500);
			}

			if(billing.InventoryContains5Astronauts || billing.InventoryContains11Astronauts || billing.InventoryContains25Astronauts || billing.InventoryContains100Astronauts) {
				this.billing.ConsumeAllItems();
			}
		}
	}
	
	public void ModalSelectedButton2(string id) {
		if (id == "id_yesnocancel") {
		}
	}
	
	public void ModalSelectedButton3(string id) {
		if (id == "id_yesnocancel") {
		}
	}

	public void PurchasedSku (string sku) {
		Debug.Log ("Purchased: " + sku);
		// The shortfall is recomputed from current stats; for example, needing 9 while holding 7
		// gives diff 2, so the dialog reopens on the next OnGUI.
		int needed = this.stats.currentSavesUsed * 3;
		int have = this.stats.CurrentAstronauts;
		int diff = needed - have;

		if (diff > 0) {
			//Buy again
			this.needToBuy = true;
			Debug.Log("Need to buy again.");
		}
	}
}
