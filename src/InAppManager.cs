/*
 * Runs in-app billing through OpenIAB for three Google Play coin packs and applies their rewards.
 * Awake sets the static Instance, keeps the object across scene loads, and checks whether any
 * package on its list can be launched; if one can, PurchaseProduct later returns without buying.
 * Start maps the SKUs and initializes OpenIAB, and once billing is reported as supported the
 * inventory is queried a second later. A successful query stores the inventory, copies store
 * prices into GeneralSettings and consumes owned in-app purchases. Coins are granted only in
 * consumePurchaseSucceededEvent, so both new purchases and leftover ones found in inventory get
 * their reward after a successful consume.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class InAppManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recent instance, so other scripts can call PurchaseProduct and
    /// QueryInventory through it.
    /// </summary>
    public static InAppManager Instance;

    /// <summary>
    /// Set true once OpenIAB reports that billing is supported.
    /// </summary>
    private bool isInitialized;
    /// <summary>
    /// True when IsAppInstalled found a launchable package from hackApps; PurchaseProduct then
    /// returns before starting any purchase.
    /// </summary>
    private bool isInAppDisabled;

    /// <summary>
    /// Last inventory from a successful query; GetPrices reads this field, so it must be assigned
    /// before GetPrices runs.
    /// </summary>
    OnePF.Inventory inventory;

    List<string> hackApps;

    // google play sku info       

    // Google Play 
    const string GP_SMALL_SKU = "howonderlandsmallpack";
    const string GP_MEDIUM_SKU = "howonderlandmediumpack";
    const string GP_LARGE_SKU = "howonderlandlargepack";

    void Awake() {
        // The list must be filled before IsAppInstalled is called below, because that method loops
        // over it.
        hackApps = new List<string> ();
		hackApps.Add ("com.cih.game_cih");
		hackApps.Add ("cc.madkite.freedom");
		hackApps.Add ("cc.cz.madkite.freedom");
		hackApps.Add ("net.d2dynoaqua.gg");
		hackApps.Add ("cn.mc1.sq");
		hackApps.Add ("com.dimonvideo.luckypatcher");
		hackApps.Add ("com.chelpus.lackypatch");
		hackApps.Add ("com.android.xxx");
		hackApps.Add ("org.sbtools.gamehack");
		hackApps.Add ("com.aqua.gameguardian");
		hackApps.Add ("it.evilsocket.dsploit");
		hackApps.Add ("com.forpda.lp");
		hackApps.Add ("com.dv.marketmod.installer");
		hackApps.Add ("cn.mc.sq");
		hackApps.Add ("org.creeplays.hack");
		hackApps.Add ("com.v_ware.anonhacks");
		hackApps.Add ("com.android.vending.billing.InAppBillingService.LUCK");

        

        // Keeping the object across scene loads lets billing callbacks arriving during a scene
        // change still reach these handlers.
        Instance = this;
        DontDestroyOnLoad(gameObject);

        IsAppInstalled();

        // Only logs an error when a SKU still contains "Template"; Awake carries on either way.
        if (GP_SMALL_SKU.Contains("Template") || GP_MEDIUM_SKU.Contains("Template") || GP_LARGE_SKU.Contains("Template"))
        {
            Debug.LogError("PODESI IN APP MANAGER");
        }
    }

    /// <summary>
    /// Asks the Android PackageManager for a launch intent for each listed package and sets
    /// isInAppDisabled when one is found.
    /// </summary>
    void IsAppInstalled()
    {
        
        isInAppDisabled = false;

        // Get "PackageManager" class and "getLaunchIntentForPackage" function
        AndroidJavaObject rawObject = AndroidNativeFunctions.currentActivity.Call<AndroidJavaObject>("getPackageManager");

        // Get "PackageManager" class and "getLaunchIntentForPackage" function
        AndroidJavaObject intent = null;

		for (int i = 0, cnt = hackApps.Count; i < cnt; i++) {
			// A failed lookup is only logged, and the loop moves on to the next name; intent is
			// still null then, since any earlier non-null result would already have ended the
			// loop.
			try {
				intent = rawObject.Call<AndroidJavaObject> ("getLaunchIntentForPackage", hackApps [i]);
			} catch (Exception ex) {
				Debug.Log ("UNITY: " + ex.Message);
			}
			if (intent != null) {
				break;
			}
		}
            // If the requested application is not installed, "null" is returned
        if (intent != null)
        {
            isInAppDisabled = true;
        }
    }

    /// <summary>
    /// Each handler added here is removed in OnDisable, so re-enabling the object does not
    /// subscribe it twice.
    /// </summary>
    void OnEnable()
    {
        OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
        OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
        OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
    }

    void OnDisable()
    {
        OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
        OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }

    void Start() {        
        // Each SKU is mapped to the same id for the Google store before init is called.
        OnePF.OpenIAB.mapSku(GP_SMALL_SKU, OnePF.OpenIAB_Android.STORE_GOOGLE, GP_SMALL_SKU);
        
        OnePF.OpenIAB.mapSku(GP_MEDIUM_SKU, OnePF.OpenIAB_Android.STORE_GOOGLE, GP_MEDIUM_SKU);
        
        OnePF.OpenIAB.mapSku(GP_LARGE_SKU, OnePF.OpenIAB_Android.STORE_GOOGLE, GP_LARGE_SKU);

        string publicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
        
        

        if (publicKey.Contains("TemplateGooglePublicKey"))
        {
            Debug.LogError("PODESI IN APP MANAGER GOOGLE PUBLIC KEY");
        }

        OnePF.Options options = new OnePF.Options();

        //* You could try to increase check inventory timeout:
        
        options.checkInventoryTimeoutMs = 50000;
        options.discoveryTimeoutMs = 25000;

        options.checkInventory = true;
        options.verifyMode = OnePF.OptionsVerifyMode.VERIFY_EVERYTHING;
        // Use Android Market public key for Google Play
		options.storeKeys.Add(OnePF.OpenIAB_Android.STORE_GOOGLE, publicKey);

        options.storeSearchStrategy = OnePF.SearchStrategy.INSTALLER_THEN_BEST_FIT;

        OnePF.OpenIAB.init(options);
    }

    private void billingSupportedEvent() 
    {
        isInitialized = true;
        // Invoke looks the method up by its name string, so renaming QueryInventory would quietly
        // stop the delayed query.
        Invoke("QueryInventory", 1f);
    }

    private void billingNotSupportedEvent(string error)
    {
        
    }

    /// <summary>
    /// Handles both the delayed startup query and the re-query from purchaseFailedEvent; the
    /// parameter shadows the field, hence this.inventory.
    /// </summary>
    private void queryInventorySucceededEvent(OnePF.Inventory inventory)
    {
        if (inventory != null)
        {
            this.inventory = inventory;

            List<OnePF.Purchase> normalProducts = inventory.GetAllPurchases();

            // Called after the field is set, because GetPrices reads the field rather than the
            // parameter.
            GetPrices();

            for (int i = 0; i < normalProducts.Count; i++)
            {
                // Only purchases in state 0 with type ITEM_TYPE_INAPP are consumed; the coins
                // follow in consumePurchaseSucceededEvent.
                if (normalProducts[i].PurchaseState == 0 && normalProducts[i].ItemType == "ITEM_TYPE_INAPP")
                {                
                    OnePF.OpenIAB.consumeProduct(normalProducts[i]);                
                }
            }
        }

    }

    void GetPrices()
    {
        // Prices are the store's strings; for example, a SKU equal to GP_MEDIUM_SKU sets
        // mediumCoinsPackPrice, and any other SKU is ignored.
        List<OnePF.SkuDetails> userInventory = inventory.GetAllAvailableSkus();
        
        string message = string.Empty;

        for (int i = 0; i < userInventory.Count; i++)
        {
            message = ("SKU: " + userInventory[i].Sku + ", price: " + userInventory[i].Price + "\n");

            switch (userInventory[i].Sku)
            {
                case GP_SMALL_SKU:
                    GeneralSettings.smallCoinsPackPrice = userInventory[i].Price;
                    break;
                case GP_MEDIUM_SKU:
                    GeneralSettings.mediumCoinsPackPrice = userInventory[i].Price;
                    break;
                case GP_LARGE_SKU:
                    GeneralSettings.largeCoinsPackPrice = userInventory[i].Price;
                    break;                
            }
        }
    }

    private void queryInventoryFailedEvent(string error)
    {

    }

    private void purchaseSucceededEvent(OnePF.Purchase purchase)
    {
        // The flag is read by SetInAppPricesToButtons; coins are added only after the consume
        // below succeeds.
        GeneralSettings.isInAppBuyed = true;
        OnePF.OpenIAB.consumeProduct(purchase);
    }

    private void purchaseFailedEvent(int errorNumber, string error)
    {
        // For an item reported as already owned, a full inventory query lets
        // queryInventorySucceededEvent consume it and grant its coins.
        if (error.Contains("Item Already Owned"))
        {
            OnePF.OpenIAB.queryInventory();
        }
    }

    private void consumePurchaseSucceededEvent(OnePF.Purchase purchase)
    {
        // Example: the medium pack adds 1000 coins and turns ads off. An unknown SKU adds nothing,
        // but the current values are still saved.
        switch (purchase.Sku)
        {
            
            case GP_SMALL_SKU:
                GeneralSettings.coins += 150;
                break;
            case GP_MEDIUM_SKU:
                GeneralSettings.coins += 1000;
                GeneralSettings.isAdsRemovedInt = 1;
                GeneralSettings.isAdsRemoved = true;
                break;
            case GP_LARGE_SKU:
                GeneralSettings.coins += 2300;
                break;
        }
        
        // Coins and the ads flag are saved after every successful consume, so the reward survives
        // a restart.
        PlayerPrefs.SetInt(GeneralSettings.isAdsRemovedString, GeneralSettings.isAdsRemovedInt);
        PlayerPrefs.SetInt(GeneralSettings.coinsString, GeneralSettings.coins);
        PlayerPrefs.Save();
    }

    private void consumePurchaseFailedEvent(string error)
    {
        
    }

    public void QueryInventory()
    {
        OnePF.OpenIAB.queryInventory(new string[] { GP_SMALL_SKU, GP_MEDIUM_SKU, GP_LARGE_SKU });
    }

    public void PurchaseProduct(int amount)
    {
        // Set even when purchases are disabled, because the check comes after it.
        GeneralSettings.isInAppClicked = true;

        if(isInAppDisabled == true)
        {
            return;
        }

        string sku = GP_SMALL_SKU;

        // 0, 1 and 2 pick the small, medium and large packs; any other value keeps the small-pack
        // default.
        switch (amount)
        {
            case 0:
                sku = GP_SMALL_SKU;
                break;
            case 1:
                sku = GP_MEDIUM_SKU;
                break;
            case 2:
                sku = GP_LARGE_SKU;
                break;

        }

        OnePF.OpenIAB.purchaseProduct(sku, string.Empty);
    }

}
