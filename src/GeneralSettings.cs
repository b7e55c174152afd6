// Values the game's scripts share, and the PlayerPrefs keys they are saved under.
public static class GeneralSettings
{
    // The coin packs' prices as the store formats them, filled by InAppManager's inventory query.
    public static string smallCoinsPackPrice;
    public static string mediumCoinsPackPrice;
    public static string largeCoinsPackPrice;

    public static int coins;
    public static bool isAdsRemoved;
    // isAdsRemoved as the int that PlayerPrefs holds.
    public static int isAdsRemovedInt;

    // A pack was bought, or a buy button pressed, in this run.
    public static bool isInAppBuyed;
    public static bool isInAppClicked;

    public const string coinsString = "coins";
    public const string isAdsRemovedString = "isAdsRemoved";
}
