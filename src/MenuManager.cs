using UnityEngine;

// On a canvas: shows one of its menus at a time.
public class MenuManager : MonoBehaviour
{
    public GameObject currentMenu;

    // Hides the menu shown before; null shows none.
    public void ShowMenu(GameObject menu)
    {
        if (currentMenu != null)
        {
            currentMenu.SetActive(false);
        }

        currentMenu = menu;

        if (currentMenu != null)
        {
            currentMenu.SetActive(true);
        }
    }
}
