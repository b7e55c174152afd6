using System;
using OnePF;
using UnityEngine;
using Xunit;

// The scripts run on the scene that the example builds. They and the stand-ins keep static state,
// so all tests stay in this one class, one collection run one at a time.
public class CoinShopTests : IDisposable
{
    public CoinShopTests()
    {
        // Static fields outlive each test instance, so every value a test or the scripts may
        // change is reset here before any scene is built.
        GeneralSettings.smallCoinsPackPrice = GeneralSettings.mediumCoinsPackPrice = GeneralSettings.largeCoinsPackPrice = null;
        GeneralSettings.coins = GeneralSettings.isAdsRemovedInt = 0;
        GeneralSettings.isAdsRemoved = GeneralSettings.isInAppBuyed = GeneralSettings.isInAppClicked = false;
        OpenIAB.paymentAccepted = false;
        AndroidNativeFunctions.installedPackages.Clear();
        Application.productName = "Coin Shop";
        Time.timeScale = 1f;
        Example.StockStore();
    }

    // Unsubscribes this test's InAppManager from the store's events.
    public void Dispose()
    {
        // The stub's SetActive sends OnDisable at once to each component on the manager's object,
        // before the next test's constructor runs.
        InAppManager.Instance.gameObject.SetActive(false);
    }

    [Fact]
    public void CheatToolOnThePhoneTurnsBuyingOff()
    {
        // The Android stub gives this package a launch intent. Payment is accepted, so only the
        // installed package can keep the coins from being credited.
        AndroidNativeFunctions.installedPackages.Add("com.android.vending.billing.InAppBillingService.LUCK");
        OpenIAB.paymentAccepted = true;
        Example.BuildScene("MainMenu");

        InAppManager.Instance.PurchaseProduct(0);

        Assert.Equal(0, GeneralSettings.coins);
        Assert.False(GeneralSettings.isInAppBuyed);
        // The press is still recorded even though nothing is credited.
        Assert.True(GeneralSettings.isInAppClicked);
    }

    [Fact]
    public void StartCopiesTheStorePricesIntoSettings()
    {
        // No purchase is made: building the scene alone fills the three settings from the prices
        // that StockStore put in the store.
        Example.BuildScene("MainMenu");

        Assert.Equal("$0.99", GeneralSettings.smallCoinsPackPrice);
        Assert.Equal("$4.99", GeneralSettings.mediumCoinsPackPrice);
        Assert.Equal("$9.99", GeneralSettings.largeCoinsPackPrice);
    }

    [Theory]
    [InlineData(0, 150, 0)]
    // The medium pack also removes ads.
    [InlineData(1, 1000, 1)]
    // Any other amount buys the small pack.
    [InlineData(5, 150, 0)]
    public void PaidPackIsCreditedAndSaved(int amount, int coins, int adsRemoved)
    {
        OpenIAB.paymentAccepted = true;
        Example.BuildScene("MainMenu");

        InAppManager.Instance.PurchaseProduct(amount);

        Assert.True(GeneralSettings.isInAppBuyed);
        Assert.Equal(coins, GeneralSettings.coins);
        // The coins and the ads flag are checked both in memory and in the stub's PlayerPrefs,
        // under the keys that GeneralSettings names.
        Assert.Equal(coins, PlayerPrefs.GetInt(GeneralSettings.coinsString));
        Assert.Equal(adsRemoved == 1, GeneralSettings.isAdsRemoved);
        Assert.Equal(adsRemoved, PlayerPrefs.GetInt(GeneralSettings.isAdsRemovedString));
    }

    [Fact]
    public void UnpaidPackCreditsNothing()
    {
        // paymentAccepted stays false from the constructor, so the stub store fails the purchase
        // with error 6.
        Example.BuildScene("MainMenu");

        InAppManager.Instance.PurchaseProduct(0);

        Assert.Equal(0, GeneralSettings.coins);
        Assert.False(GeneralSettings.isInAppBuyed);
    }

    [Fact]
    public void PackTheStoreStillHoldsIsConsumedAndCreditedOnce()
    {
        OpenIAB.paymentAccepted = true;
        Example.BuildScene("MainMenu");
        GameObject manager = InAppManager.Instance.gameObject;
        // Bought while the game was not listening, so never consumed.
        manager.SetActive(false);
        OpenIAB.purchaseProduct("howonderlandsmallpack", string.Empty);
        manager.SetActive(true);

        InAppManager.Instance.PurchaseProduct(0);

        // 150 is one small pack: the press ends with the coins of a single pack, not two.
        Assert.Equal(150, GeneralSettings.coins);
    }

    [Theory]
    [InlineData("MainMenu", false)]
    [InlineData("Level1", true)]
    public void ShopShowsPricesAndHidesMenuButtonsWhileOpen(string sceneName, bool buttonsShowWhileOpen)
    {
        SetInAppPricesToButtons shop = Example.BuildScene(sceneName);

        MenuManager canvas = Example.OpenShop(shop);

        Assert.Equal("$0.99 $4.99 $9.99", shop.inAppButton1Text.text + " " + shop.inAppButton2Text.text + " " + shop.inAppButton3Text.text);
        Assert.Equal(buttonsShowWhileOpen, shop.addCoinsPlusButton.activeSelf);
        Assert.Equal(buttonsShowWhileOpen, shop.settingsSubMenuBackButton.activeSelf);

        // Child 0 of the canvas is MainMenu, the first child that BuildScene adds. Showing it
        // closes the shop, and both buttons show again in either scene.
        canvas.ShowMenu(canvas.transform.GetChild(0).gameObject);

        Assert.True(shop.addCoinsPlusButton.activeSelf);
        Assert.True(shop.settingsSubMenuBackButton.activeSelf);
    }

    [Theory]
    [InlineData("MainMenu", true, "SettingsMenu")]
    [InlineData("MainMenu", false, "VideoForCoinsMenu")]
    [InlineData("Level1", true, null)]
    [InlineData("Level1", false, "VideoForCoinsMenu")]
    public void BackFromTheShopLeadsOn(string sceneName, bool paid, string shownMenu)
    {
        OpenIAB.paymentAccepted = paid;
        SetInAppPricesToButtons shop = Example.BuildScene(sceneName);
        MenuManager canvas = Example.OpenShop(shop);
        InAppManager.Instance.PurchaseProduct(0);
        // timeScale is set to 0 after the purchase, so a 1 at the end can only come from the back
        // press, which sets it as ResumeGame does.
        Time.timeScale = 0f;

        shop.InAppBackButtonAction();

        // null means that no menu is shown, as ShowMenu(null) leaves the canvas. Only the paid
        // Level1 row expects it.
        Assert.Equal(shownMenu, canvas.currentMenu?.name);
        Assert.False(shop.gameObject.activeSelf);
        // Only buying in a level lets play go on.
        Assert.Equal(paid && sceneName == "Level1" ? 1f : 0f, Time.timeScale);
    }

    [Fact]
    public void HiddenProductFindsTheMenuControllerOnGameControllers()
    {
        Application.productName = "Hidden Coin Shop";
        SetInAppPricesToButtons shop = Example.BuildScene("MainMenu");
        // The controller can now be found only under the name GameControllers.
        GameObject.Find("GameControllerMenu").name = "GameControllers";
        MenuManager canvas = Example.OpenShop(shop);

        shop.InAppBackButtonAction();

        Assert.Equal("VideoForCoinsMenu", canvas.currentMenu.name);
    }
}
