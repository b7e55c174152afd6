using UnityEngine;

// The game controller of level scenes.
public class GameControllerBaseClass : MonoBehaviour
{
    public Menus menus;

    // The level canvas's MenuManager.
    public MenuManager menuManager;

    // Lets play go on: time runs again and the open menu is hidden.
    public void ResumeGame()
    {
        Time.timeScale = 1f;
        menuManager.ShowMenu(null);
    }
}
