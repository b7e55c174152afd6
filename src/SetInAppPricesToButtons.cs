/*
 * Shows the three coin-pack prices from GeneralSettings when the panel is enabled and handles its
 * back button. In scenes whose name contains "Menu", two buttons are hidden while the panel is
 * shown and restored when it is disabled. The back button depends on whether a purchase has
 * succeeded: if one has, it returns to the settings menu or resumes the level. If not, it opens
 * the video-for-coins menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SetInAppPricesToButtons : MonoBehaviour
{
    public Text inAppButton1Text;
    public Text inAppButton2Text;
    public Text inAppButton3Text;

    public GameObject addCoinsPlusButton;
    public GameObject settingsSubMenuBackButton;

    void OnEnable()
    {       
        // These are the strings GetPrices stored; if no inventory has arrived yet, the texts keep
        // whatever values the fields already held.
        inAppButton1Text.text = GeneralSettings.smallCoinsPackPrice;
        inAppButton2Text.text = GeneralSettings.mediumCoinsPackPrice;
        inAppButton3Text.text = GeneralSettings.largeCoinsPackPrice;

        if (SceneManager.GetActiveScene().name.Contains("Menu"))
        {
            addCoinsPlusButton.SetActive(false);
            settingsSubMenuBackButton.SetActive(false);
        }
    }

    void OnDisable()
    {
        if (SceneManager.GetActiveScene().name.Contains("Menu"))
        {
            addCoinsPlusButton.SetActive(true);
            settingsSubMenuBackButton.SetActive(true);
        }
    }

    public void InAppBackButtonAction()
    {
        if (GeneralSettings.isInAppBuyed)
        {
            string sceneName = SceneManager.GetActiveScene().name;

            if (sceneName.Contains("Menu"))
            {
                GameObject canvas = transform.parent.gameObject;
                // Assumes the settings menu is the third child (index 2) of the parent canvas.
                GameObject settingsMenu = canvas.transform.GetChild(2).gameObject;
                
                canvas.GetComponent<MenuManager>().ShowMenu(settingsMenu);               
            }
            else if (sceneName.Contains("Level"))
            {
                GameControllerBaseClass gc = GameObject.Find("GameController").GetComponent<GameControllerBaseClass>();
                gc.ResumeGame();
            }
        }
        else
        {
            string sceneName = SceneManager.GetActiveScene().name;
            GameObject canvas = transform.parent.gameObject;

            if (sceneName.Contains("Menu"))
            {
                GameControllerMenu gcm;

                // The product name decides which scene object holds the GameControllerMenu
                // component.
                if (Application.productName.Contains("Hidden"))
                {
                    gcm = GameObject.Find("GameControllers").GetComponent<GameControllerMenu>();
                    
                }
                else
                {
                    gcm = GameObject.Find("GameControllerMenu").GetComponent<GameControllerMenu>();
                }

                canvas.GetComponent<MenuManager>().ShowMenu(gcm.menus.videoForCoinsMenu);
            }
            else if (sceneName.Contains("Level"))
            {                
                GameControllerBaseClass gc = GameObject.Find("GameController").GetComponent<GameControllerBaseClass>();
                canvas.GetComponent<MenuManager>().ShowMenu(gc.menus.videoForCoinsMenu);
            }
        }
    }
}
