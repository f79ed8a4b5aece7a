// Stand-ins for the game's Java plugins (the billing service and the store), which the scripts
// create by class name; they answer by UnitySendMessage to the object named at creation.
using System;
using System.Collections.Generic;
using com.unity3d.player;

namespace com.mitario.plugins.googlebilling
{
	// The billing service: nothing is paid here. Only a test's own call to Pay lets one purchase of
	// that SKU through; every other purchase fails unpaid.
	public class IabPlugin
	{
		static readonly HashSet<string> paid = new HashSet<string> ();
		public static readonly List<string> Owned = new List<string> ();
		readonly string gameObjectName;

		public IabPlugin (string publicKey, string gameObjectName)
		{
			this.gameObjectName = gameObjectName;
			UnityPlayer.UnitySendMessage (gameObjectName, "OnIABSetupComplete", "Setup successful.");
		}

		public static void Pay (string sku)
		{
			paid.Add (sku);
		}

		public void queryInventoryAsync (bool querySkuDetails, string[] skus)
		{
			UnityPlayer.UnitySendMessage (gameObjectName, "OnQueryInventoryComplete", "[" + string.Join (", ", Owned) + "]");
		}

		public void requestPurchase (string sku, string extraData)
		{
			if (!paid.Remove (sku)) {
				UnityPlayer.UnitySendMessage (gameObjectName, "OnPurchaseFailed", "Purchase of " + sku + " was not paid.");
				return;
			}
			Owned.Add (sku);
			UnityPlayer.UnitySendMessage (gameObjectName, "OnPurchaseComplete", sku);
		}

		public void consumeAsync (string sku)
		{
			if (Owned.Remove (sku))
				UnityPlayer.UnitySendMessage (gameObjectName, "OnConsumeComplete", sku);
			else
				UnityPlayer.UnitySendMessage (gameObjectName, "OnConsumeFailed", sku + " is not owned.");
		}

		// Every request is answered before its call returns, so none is left running.
		public bool IsAsyncActionInProgress ()
		{
			return false;
		}

		public bool IsPurchased (string sku)
		{
			return Owned.Contains (sku);
		}

		public void flagEndAsync ()
		{
		}

		public void dispose ()
		{
		}
	}
}

namespace com.mitario.plugins
{
	// The store app: prints the page it would open.
	public class GoogleMarketplace
	{
		public GoogleMarketplace (string gameObjectName)
		{
		}

		public void Rate (string appId)
		{
			Console.WriteLine ("Store page opened: market://details?id=" + appId);
		}

		public void dispose ()
		{
		}
	}
}
