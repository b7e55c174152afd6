// The start: does Unity's part. Builds the scene named by the first argument (default "MainMenu";
// a name with "Level" builds a level), runs the scripts and presses the shop's buttons.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Example
{
    public static void Main(string[] args)
    {
        StockStore();
        SetInAppPricesToButtons shop = BuildScene(args.Length > 0 ? args[0] : "MainMenu");
        MenuManager canvas = OpenShop(shop);
        Console.WriteLine("Shop buttons: " + shop.inAppButton1Text.text + " | " + shop.inAppButton2Text.text + " | " + shop.inAppButton3Text.text);

        // The small pack's buy button; the stand-in store declines it as unpaid.
        InAppManager.Instance.PurchaseProduct(0);
        shop.InAppBackButtonAction();

        Console.WriteLine("Coins: " + GeneralSettings.coins);
        Console.WriteLine("Shown menu: " + canvas.currentMenu.name);
        Console.WriteLine("Plus button shows: " + shop.addCoinsPlusButton.activeSelf);
    }

    // The store's console: the coin packs' prices.
    public static void StockStore()
    {
        OnePF.OpenIAB.prices["howonderlandsmallpack"] = "$0.99";
        OnePF.OpenIAB.prices["howonderlandmediumpack"] = "$4.99";
        OnePF.OpenIAB.prices["howonderlandlargepack"] = "$9.99";
    }

    // Loads the scene as the game holds it, which starts InAppManager, and returns the shop.
    public static SetInAppPricesToButtons BuildScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
        new GameObject("InAppManager").AddComponent<InAppManager>();

        GameObject canvas = new GameObject("Canvas");
        MenuManager menuManager = canvas.AddComponent<MenuManager>();
        GameObject mainMenu = Child("MainMenu", canvas);
        GameObject shopMenu = Child("ShopMenu", canvas);
        GameObject settingsMenu = Child("SettingsMenu", canvas);
        GameObject videoForCoinsMenu = Child("VideoForCoinsMenu", canvas);
        shopMenu.SetActive(false);
        settingsMenu.SetActive(false);
        videoForCoinsMenu.SetActive(false);
        menuManager.currentMenu = mainMenu;

        SetInAppPricesToButtons shop = shopMenu.AddComponent<SetInAppPricesToButtons>();
        shop.inAppButton1Text = Child("SmallPackButton", shopMenu).AddComponent<Text>();
        shop.inAppButton2Text = Child("MediumPackButton", shopMenu).AddComponent<Text>();
        shop.inAppButton3Text = Child("LargePackButton", shopMenu).AddComponent<Text>();
        shop.addCoinsPlusButton = Child("AddCoinsPlusButton", mainMenu);
        shop.settingsSubMenuBackButton = Child("BackButton", settingsMenu);

        Menus menus = new Menus { videoForCoinsMenu = videoForCoinsMenu };
        if (sceneName.Contains("Level"))
        {
            GameControllerBaseClass gameController = new GameObject("GameController").AddComponent<GameControllerBaseClass>();
            gameController.menus = menus;
            gameController.menuManager = menuManager;
        }
        else
        {
            new GameObject("GameControllerMenu").AddComponent<GameControllerMenu>().menus = menus;
        }
        return shop;
    }

    // Opens the shop through its canvas's MenuManager, which it returns.
    public static MenuManager OpenShop(SetInAppPricesToButtons shop)
    {
        MenuManager canvas = shop.transform.parent.gameObject.GetComponent<MenuManager>();
        canvas.ShowMenu(shop.gameObject);
        return canvas;
    }

    static GameObject Child(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }
}
