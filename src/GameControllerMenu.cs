using UnityEngine;

// The game controller of menu scenes.
public class GameControllerMenu : MonoBehaviour
{
    public Menus menus;
}
