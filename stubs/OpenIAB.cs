// Stand-in for the OpenIAB billing plug-in and its store: no store is reached. The example and the
// tests fill the price list as a store's console would. Every purchase is declined as unpaid unless
// a test's own call sets paymentAccepted.
using System;
using System.Collections.Generic;

namespace OnePF
{
    public enum OptionsVerifyMode
    {
        VERIFY_EVERYTHING
    }

    public enum SearchStrategy
    {
        INSTALLER_THEN_BEST_FIT
    }

    public class Options
    {
        public int checkInventoryTimeoutMs;
        public int discoveryTimeoutMs;
        public bool checkInventory;
        public OptionsVerifyMode verifyMode;
        public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
        public SearchStrategy storeSearchStrategy;
    }

    public static class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "com.google.play";
    }

    public class SkuDetails
    {
        public string Sku;
        public string Price;
    }

    public class Purchase
    {
        public string Sku;
        public string ItemType;
        public int PurchaseState;
    }

    public class Inventory
    {
        readonly List<SkuDetails> skus;
        readonly List<Purchase> purchases;

        public Inventory(List<SkuDetails> skus, List<Purchase> purchases)
        {
            this.skus = skus;
            this.purchases = purchases;
        }

        public List<Purchase> GetAllPurchases()
        {
            return purchases;
        }

        public List<SkuDetails> GetAllAvailableSkus()
        {
            return skus;
        }
    }

    public static class OpenIAB
    {
        // The store's console: each SKU's price as the store formats it.
        public static readonly Dictionary<string, string> prices = new Dictionary<string, string>();
        public static bool paymentAccepted;

        // Bought and not consumed yet.
        static readonly List<Purchase> heldPurchases = new List<Purchase>();

        // One store, and its SKUs are the app's own: there is nothing to map.
        public static void mapSku(string sku, string storeName, string storeSku)
        {
        }

        public static void init(Options options)
        {
            // Options are ignored, and billing is reported supported at once, inside this call.
            // The OpenIAB plug-in answers later, once it has reached a store, and may raise
            // billingNotSupportedEvent instead.
            OpenIABEventManager.OnBillingSupported();
        }

        public static void queryInventory()
        {
            queryInventory(new string[0]);
        }

        public static void queryInventory(string[] skus)
        {
            List<SkuDetails> details = new List<SkuDetails>();
            foreach (string sku in skus)
            {
                if (prices.ContainsKey(sku))
                {
                    details.Add(new SkuDetails { Sku = sku, Price = prices[sku] });
                }
            }
            OpenIABEventManager.OnQueryInventorySucceeded(new Inventory(details, new List<Purchase>(heldPurchases)));
        }

        public static void purchaseProduct(string sku, string developerPayload)
        {
            if (heldPurchases.Exists(p => p.Sku == sku))
            {
                OpenIABEventManager.OnPurchaseFailed(7, "Item Already Owned");
            }
            else if (!paymentAccepted)
            {
                OpenIABEventManager.OnPurchaseFailed(6, "Payment declined: unpaid");
            }
            else
            {
                Purchase purchase = new Purchase { Sku = sku, ItemType = "ITEM_TYPE_INAPP", PurchaseState = 0 };
                heldPurchases.Add(purchase);
                OpenIABEventManager.OnPurchaseSucceeded(purchase);
            }
        }

        public static void consumeProduct(Purchase purchase)
        {
            if (heldPurchases.Remove(purchase))
            {
                OpenIABEventManager.OnConsumePurchaseSucceeded(purchase);
            }
            else
            {
                OpenIABEventManager.OnConsumePurchaseFailed("Item not owned: " + purchase.Sku);
            }
        }
    }
}

public static class OpenIABEventManager
{
    public static event Action billingSupportedEvent;
    public static event Action<string> billingNotSupportedEvent;
    public static event Action<OnePF.Inventory> queryInventorySucceededEvent;
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<OnePF.Purchase> purchaseSucceededEvent;
    public static event Action<int, string> purchaseFailedEvent;
    public static event Action<OnePF.Purchase> consumePurchaseSucceededEvent;
    public static event Action<string> consumePurchaseFailedEvent;

    // The store's answers, raised to the subscribers.
    internal static void OnBillingSupported()
    {
        billingSupportedEvent?.Invoke();
    }

    internal static void OnQueryInventorySucceeded(OnePF.Inventory inventory)
    {
        queryInventorySucceededEvent?.Invoke(inventory);
    }

    internal static void OnPurchaseSucceeded(OnePF.Purchase purchase)
    {
        purchaseSucceededEvent?.Invoke(purchase);
    }

    internal static void OnPurchaseFailed(int errorNumber, string error)
    {
        purchaseFailedEvent?.Invoke(errorNumber, error);
    }

    internal static void OnConsumePurchaseSucceeded(OnePF.Purchase purchase)
    {
        consumePurchaseSucceededEvent?.Invoke(purchase);
    }

    internal static void OnConsumePurchaseFailed(string error)
    {
        consumePurchaseFailedEvent?.Invoke(error);
    }
}
