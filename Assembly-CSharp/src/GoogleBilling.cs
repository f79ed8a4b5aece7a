/*
 * Connects a Unity game to an Android in-app billing plugin. Start creates the Java plugin object,
 * and the plugin reports results back as Unity messages to the On... methods. Setup completion
 * starts an inventory query, and its result sets one InventoryContains flag per owned product; a
 * completed purchase sets the same flags. ConsumeAllItems asks the plugin to consume each flagged
 * pack, and OnConsumeComplete credits coins or astronauts to Stats, clears the flags, notifies
 * purchaseCallback and saves. Every plugin call goes through the iab field, so Start must run
 * before any query, purchase or consume call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GoogleBilling : MonoBehaviour
{
    // consts should match IabPlugin class (on java side) and making sure skus are identical to google play.
    private const string ADS_REMOVED = "remove_ads";
    /// <summary>
    /// Coin pack product identifiers, compared exactly with the strings the plugin reports; a
    /// string that differs in any character leaves that pack's flags untouched.
    /// </summary>
    private const string TEN_K_COINS = "tenthousand_coins";
    private const string THIRTY_K_COINS = "thirtythousand_coins";
    private const string FIFTY_K_COINS = "fiftythousand_coins";
    private const string ONE_HUNDRED_K_COINS = "onehundredthousand_coins";
    private const string ONE_MM_COINS = "onemillion_coins";

    /// <summary>
    /// Astronaut pack identifiers; consuming one of these adds its count to both the current and
    /// the total astronaut stats.
    /// </summary>
    private const string FIVE_PACK_ASTRONAUTS = "five_pack_astronauts";
    private const string ELEVEN_PACK_ASTRONAUTS = "eleven_pack_astronauts";
    private const string TWENTY_FIVE_PACK_ASTRONAUTS = "twentyfive_pack_astronauts";
    private const string ONE_HUNDRED_PACK_ASTRONAUTS = "onehundred_pack_astronauts";

    // stats object is used to save local game values.  Other platforms set these up automatically in unity, but for Android we need to do it.
    private Stats stats;
    /// <summary>
    /// Passed unchanged to the plugin constructor in Start, so it must hold its value before Start
    /// runs.
    /// </summary>
    public string EncodedPublicKey;
    /// <summary>
    /// Set true or false only by the setup callbacks.
    /// </summary>
    public bool SetupComplete;
    /// <summary>
    /// True after a successful inventory parse, false after a failed query.
    /// </summary>
    public bool InventoryReady;
    public bool AdsRemoved;
    /// <summary>
    /// True while a pack is owned but not yet credited; set by the inventory query or a completed
    /// purchase, cleared by OnConsumeComplete.
    /// </summary>
    public bool InventoryContains10kCoins;
    public bool InventoryContains30kCoins;
    public bool InventoryContains50kCoins;
    public bool InventoryContains100kCoins;
    public bool InventoryContains1mmCoins;

    public bool InventoryContains5Astronauts;
    public bool InventoryContains11Astronauts;
    public bool InventoryContains25Astronauts;
    public bool InventoryContains100Astronauts;

    /// <summary>
    /// True from the moment ConsumeAllItems requests consumption until OnConsumeComplete; while
    /// set, ConsumeAllItems and HasConsumableItems skip that pack, and OnConsumeFailed leaves it
    /// set.
    /// </summary>
    public bool ConsumingInventory10kCoins;
    public bool ConsumingInventory30kCoins;
    public bool ConsumingInventory50kCoins;
    public bool ConsumingInventory100kCoins;
    public bool ConsumingInventory1mmCoins;

    public bool ConsumingInventory5Astronauts;
    public bool ConsumingInventory11Astronauts;
    public bool ConsumingInventory25Astronauts;
    public bool ConsumingInventory100Astronauts;

    /// <summary>
    /// Set by the two-argument requestPurchase and kept afterwards, so it is notified of every
    /// later consumption, not only the one for that request.
    /// </summary>
    public IGoogleBilling purchaseCallback;
    /// <summary>
    /// Java plugin proxy; null before Start and after OnApplicationQuit.
    /// </summary>
    AndroidJavaObject iab;

    private void Start()
    {
        Debug.Log("Starting... GO:name: " + this.gameObject.name);
        // need to do all this so the IABPlugin class can properly reference the game object and messages can be sent back from android to unity.
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            Debug.Log("Using unity com player unityplayer");
            using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                Debug.Log("Using currentActivity");
                // make sure this class name matches the intended class on the Android source.  Case and package path all matter.
                iab = new AndroidJavaObject("com.mitario.plugins.googlebilling.IabPlugin", EncodedPublicKey, this.gameObject.name);
                Debug.Log("Created IAB Plugin.");
            }
        }
        // If no object named GameStats exists, Find returns null and this line throws, leaving
        // stats unassigned for the consume handler.
        stats = GameObject.Find("GameStats").GetComponent<Stats>();
    }

    void OnApplicationQuit()
    {
        // The plugin's own dispose runs first because the proxy cannot be called once Dispose
        // releases the Java reference.
        iab.Call("dispose");
        iab.Dispose();
        iab = null;
    }

    /// <summary>
    /// Called from the java code when the setup is complete.
    /// </summary>
    /// <param name="message"></param>
    void OnIABSetupComplete(string message)
    {
        Debug.Log("Setup Complete: " + message);
        SetupComplete = true;
        Debug.Log("Querying Inventory.");
        // Passes true so SKU details are requested as well; the public overload passes false.
        queryInventoryAsync(true);
    }

    /// <summary>
    /// Called from the java code when the setup failed.
    /// </summary>
    /// <param name="message"> setup error message </param>
    void OnIABSetupFailed(string message)
    {
        SetupComplete = false;
        Debug.LogWarning("IAB setup failed: " + message);
    }

    /// <summary>
    /// Called after the query inventory is complete
    /// </summary>
    /// <param name="skus">returns all purchases on the device</param>
    void OnQueryInventoryComplete(string skus)
    {
        Debug.Log("Query complete: " + skus);
        // Example: "[remove_ads, tenthousand_coins]" becomes "remove_ads, tenthousand_coins",
        // splits into "remove_ads" and " tenthousand_coins", and the trim below yields exact
        // identifiers; "[]" yields one empty string that matches no product.
        skus = skus.TrimStart('[').TrimEnd(']');
        List<string> items = skus.Split(',').ToList();
        List<string> trimmedItems = new List<string>();
        foreach (string item in items)
            trimmedItems.Add(item.Trim());
        items = trimmedItems;
        items.ForEach(f => Debug.Log("Item: '" + f + "'"));
        // Owning the ad removal product also hides the banner at once.
        if (items.Contains(ADS_REMOVED))
        {
            Debug.Log("Ads removed.");
            AdsRemoved = true;
            AdMobAndroid.destroyBanner();
        }

        // Flags are only set true here, so a pack missing from this list keeps any true value set
        // earlier.
        if (items.Contains(TEN_K_COINS))
        {
            InventoryContains10kCoins = true;
        }

        if (items.Contains(THIRTY_K_COINS))
        {
            InventoryContains30kCoins = true;
        }

        if (items.Contains(FIFTY_K_COINS))
        {
            InventoryContains50kCoins = true;
        }
        if (items.Contains(ONE_HUNDRED_K_COINS))
        {
            InventoryContains100kCoins = true;
        }
        if (items.Contains(ONE_MM_COINS))
        {
            InventoryContains1mmCoins = true;
        }
        if (items.Contains(FIVE_PACK_ASTRONAUTS))
        {
            InventoryContains5Astronauts = true;
        }
        if (items.Contains(ELEVEN_PACK_ASTRONAUTS))
        {
            InventoryContains11Astronauts = true;
        }
        if (items.Contains(TWENTY_FIVE_PACK_ASTRONAUTS))
        {
            InventoryContains25Astronauts = true;
        }
        if (items.Contains(ONE_HUNDRED_PACK_ASTRONAUTS))
        {
            InventoryContains100Astronauts = true;
        }
        // Set last, so any code that checks InventoryReady sees every flag already filled in.
        InventoryReady = true;
    }

    /// <summary>
    /// Called from the java code when the inventory query fails.
    /// </summary>
    /// <param name="message"> Query inventory error message </param>
    void OnQueryInventoryFailed(string message)
    {
        // Ownership flags keep whatever values they had before the failure.
        InventoryReady = false;
        Debug.LogWarning("Query inventory failed: " + message);
    }

    /// <summary>
    /// Logs the item ids only; no state changes.
    /// </summary>
    void OnQueryInventoryItemPurchasedComplete(string[] ItemIds)
    {
        Debug.Log("Query Success for items: " + string.Join(", ", ItemIds));
    }

    /// <summary>
    /// Logs the failed ids and the error; no state changes.
    /// </summary>
    void OnQueryInventoryItemPurchasedFailed(string[] ItemIds, string message)
    {
        Debug.Log("Query failed for items: " + string.Join(", ", ItemIds) + "; error: " + message);
    }

    /// <summary>
    /// Called from the java code when the purchases complete.
    /// </summary>
    /// <param name="sku"> sku of the purchase </param>
    void OnPurchaseComplete(string sku)
    {
        Debug.LogWarning("Purchase complete: " + sku);
        // consumable packs are credited once, when their consumption completes (see OnConsumeComplete).
        switch (sku)
        {
            // A consumable pack is only flagged here; the coins or astronauts are added in
            // OnConsumeComplete, after ConsumeAllItems requests consumption.
            case TEN_K_COINS:
                InventoryContains10kCoins = true;
                break;
            case THIRTY_K_COINS:
                InventoryContains30kCoins = true;
                break;
            case FIFTY_K_COINS:
                InventoryContains50kCoins = true;
                break;
            case ONE_HUNDRED_K_COINS:
                InventoryContains100kCoins = true;
                break;
            case ONE_MM_COINS:
                InventoryContains1mmCoins = true;
                break;

            case FIVE_PACK_ASTRONAUTS:
                InventoryContains5Astronauts = true;
                break;
            case ELEVEN_PACK_ASTRONAUTS:
                InventoryContains11Astronauts = true;
                break;
            case TWENTY_FIVE_PACK_ASTRONAUTS:
                InventoryContains25Astronauts = true;
                break;
            case ONE_HUNDRED_PACK_ASTRONAUTS:
                InventoryContains100Astronauts = true;
                break;
            // An identifier matching no case falls through without changing any state.
            case ADS_REMOVED:
                AdsRemoved = true;
                break;


        }
    }

    /// <summary>
    /// Called from the java code when the purchase failed.
    /// </summary>
    /// <param name="message"> Purchase error message </param>
    void OnPurchaseFailed(string message)
    {
        // No flags change, so the inventory state stays as it was before the request.
        Debug.LogWarning("Purchase failed: " + message);
    }

    /// <summary>
    /// Called from the java code when the async consumption completes.
    /// </summary>
    /// <param name="message"> Purchase consume complete message </param>
    void OnConsumeComplete(string message)
    {
        Debug.LogWarning("Consume complete: " + message);
        // The message must be the bare product identifier; any other text matches no case, but the
        // callback and save below still run.
        switch (message)
        {
            case TEN_K_COINS:
                // Example: a completed tenthousand_coins consumption adds 10000 here and clears
                // both flags for that pack.
                stats.TotalCoins += 10000;
                InventoryContains10kCoins = false;
                ConsumingInventory10kCoins = false;
                break;
            case THIRTY_K_COINS:
                stats.TotalCoins += 30000;
                InventoryContains30kCoins = false;
                ConsumingInventory30kCoins = false;
                break;
            case FIFTY_K_COINS:
                stats.TotalCoins += 50000;
                InventoryContains50kCoins = false;
                ConsumingInventory50kCoins = false;
                break;
            case ONE_HUNDRED_K_COINS:
                stats.TotalCoins += 100000;
                InventoryContains100kCoins = false;
                ConsumingInventory100kCoins = false;
                break;
            case ONE_MM_COINS:
                stats.TotalCoins += 1000000;
                InventoryContains1mmCoins = false;
                ConsumingInventory1mmCoins = false;
                break;
            case FIVE_PACK_ASTRONAUTS:
                // Astronaut packs raise the current and total counts by the same amount, for
                // example 5 each for the five pack.
                stats.CurrentAstronauts += 5;
                stats.TotalAstronauts += 5;
                InventoryContains5Astronauts = false;
                ConsumingInventory5Astronauts = false;
                break;
            case ELEVEN_PACK_ASTRONAUTS:
                stats.CurrentAstronauts += 11;
                stats.TotalAstronauts += 11;
                InventoryContains11Astronauts = false;
                ConsumingInventory11Astronauts = false;
                break;
            case TWENTY_FIVE_PACK_ASTRONAUTS:
                stats.CurrentAstronauts += 25;
                stats.TotalAstronauts += 25;
                InventoryContains25Astronauts = false;
                ConsumingInventory25Astronauts = false;
                break;
            case ONE_HUNDRED_PACK_ASTRONAUTS:
                stats.CurrentAstronauts += 100;
                stats.TotalAstronauts += 100;
                InventoryContains100Astronauts = false;
                ConsumingInventory100Astronauts = false;
                break;
        }

        // Called with the product identifier after the stats are credited but before they are
        // saved.
        if (purchaseCallback != null)
            purchaseCallback.PurchasedSku(message);
        Debug.Log("Saving updated stats.");
        // Stats are saved after every consume completion, one save per pack.
        stats.Save();
    }

    /// <summary>
    /// Called from the java code when the purchase consume fails.
    /// </summary>
    /// <param name="message"> Consume error message </param>
    void OnConsumeFailed(string message)
    {
        // Both flags stay set, so the pack is neither credited nor requested again by
        // ConsumeAllItems.
        Debug.LogWarning("Consume failed: " + message);
    }

    /// <summary>
    /// Public entry point: queries ownership without SKU details and with an empty identifier list.
    /// </summary>
    public void queryInventoryAsync()
    {
        queryInventoryAsync(false);
    }

    private void queryInventoryAsync(bool querySkuDetails)
    {
        // An empty array is passed rather than null.
        queryInventoryAsync(querySkuDetails, new string[0]);
    }

    private void queryInventoryAsync(bool querySkuDetails, string[] sku_array)
    {
        Debug.Log("Querying Inventory Async... ");
        // The result arrives later through OnQueryInventoryComplete or OnQueryInventoryFailed.
        iab.Call("queryInventoryAsync", querySkuDetails, sku_array);
    }

    public bool isAsyncActionInProgress()
    {
        // Blocking call into the plugin that returns its own in-progress flag.
        return iab.Call<bool>("IsAsyncActionInProgress");
    }

    public bool IsPurchased(string sku)
    {
        // Asks the plugin directly rather than reading the InventoryContains flags kept here.
        return iab.Call<bool>("IsPurchased", sku);
    }

    // Request purchase with a callback set for once they are done.
    public void requestPurchase(string sku, IGoogleBilling callback)
    {
        // The callback is stored before the request so it is in place when the plugin's later
        // messages arrive.
        purchaseCallback = callback;
        requestPurchase(sku);
    }

    public void requestPurchase(string sku)
    {
        // Uses an empty string as extra data.
        requestPurchase(sku, string.Empty);
    }

    private void requestPurchase(string sku, string extra_data)
    {
        // The outcome comes back through OnPurchaseComplete, OnPurchaseFailed or OnUserCanceled.
        iab.Call("requestPurchase", sku, extra_data);
    }

    private void consumeAsync(string sku)
    {
        // The outcome comes back through OnConsumeComplete or OnConsumeFailed with the identifier.
        iab.Call("consumeAsync", sku);
    }

    private void flagEndAsync()
    {
        // Reached only through EndPreviousAsyncOperation.
        iab.Call("flagEndAsync");
    }

    internal bool HasConsumableItems()
    {
        // Uses the same owned-and-not-consuming test as ConsumeAllItems, so true means a call to
        // ConsumeAllItems would issue at least one consume request.
        if (InventoryContains10kCoins && !ConsumingInventory10kCoins)
            return true;
        if (InventoryContains30kCoins && !ConsumingInventory30kCoins)
            return true;
        if (InventoryContains50kCoins && !ConsumingInventory50kCoins)
            return true;
        if (InventoryContains100kCoins && !ConsumingInventory100kCoins)
            return true;
        if (InventoryContains1mmCoins && !ConsumingInventory1mmCoins)
            return true;
        if (InventoryContains5Astronauts && !ConsumingInventory5Astronauts)
            return true;
        if (InventoryContains11Astronauts && !ConsumingInventory11Astronauts)
            return true;
        if (InventoryContains25Astronauts && !ConsumingInventory25Astronauts)
            return true;
        if (InventoryContains100Astronauts && !ConsumingInventory100Astronauts)
            return true;
        return false;
    }

    void OnUserCanceled(string message)
    {
        // user canceled purchase
        Debug.Log("User cancled: " + message);
    }

    /// <summary>
    /// Every matching pack gets its own request, one after another, without waiting for earlier
    /// results.
    /// </summary>
    internal void ConsumeAllItems()
    {
        Debug.Log("Consume All Items.");
        // consume your items here
        // check if the item is in the inventory and not in the process of being consumed

        if (InventoryContains10kCoins && !ConsumingInventory10kCoins)
        {
            Debug.Log("Consume 10K Coins.");
            // The consuming flag is set before the request, so a second call while the result is
            // pending skips this pack.
            ConsumingInventory10kCoins = true;
            consumeAsync(TEN_K_COINS);
        }
        if (InventoryContains30kCoins && !ConsumingInventory30kCoins)
        {
            Debug.Log("Consume 30K Coins.");
            ConsumingInventory30kCoins = true;
            consumeAsync(THIRTY_K_COINS);
        }
        if (InventoryContains50kCoins && !ConsumingInventory50kCoins)
        {
            Debug.Log("Consume 50K Coins.");
            ConsumingInventory50kCoins = true;
            consumeAsync(FIFTY_K_COINS);
        }
        if (InventoryContains100kCoins && !ConsumingInventory100kCoins)
        {
            Debug.Log("Consume 100K Coins");
            ConsumingInventory100kCoins = true;
            consumeAsync(ONE_HUNDRED_K_COINS);
        }
        if (InventoryContains1mmCoins && !ConsumingInventory1mmCoins)
        {
            Debug.Log("Consume 1MM Coins");
            ConsumingInventory1mmCoins = true;
            consumeAsync(ONE_MM_COINS);
        }
        if (InventoryContains5Astronauts && !ConsumingInventory5Astronauts)
        {
            Debug.Log("Consume 5 Astronauts");
            ConsumingInventory5Astronauts = true;
            consumeAsync(FIVE_PACK_ASTRONAUTS);
        }
        if (InventoryContains11Astronauts && !ConsumingInventory11Astronauts)
        {
            Debug.Log("Consume 11 Astronauts");
            ConsumingInventory11Astronauts = true;
            consumeAsync(ELEVEN_PACK_ASTRONAUTS);
        }
        if (InventoryContains25Astronauts && !ConsumingInventory25Astronauts)
        {
            Debug.Log("Consume 25 Astronauts");
            ConsumingInventory25Astronauts = true;
            consumeAsync(TWENTY_FIVE_PACK_ASTRONAUTS);
        }
        if (InventoryContains100Astronauts && !ConsumingInventory100Astronauts)
        {
            Debug.Log("Consume 100 Astronauts");
            ConsumingInventory100Astronauts = true;
            consumeAsync(ONE_HUNDRED_PACK_ASTRONAUTS);
        }
    }

    internal void EndPreviousAsyncOperation()
    {
        // Asks the plugin to end its current async operation.
        flagEndAsync();
    }

}
