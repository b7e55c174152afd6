using UnityEngine;

// The menus that a game controller leads to.
[System.Serializable]
public class Menus
{
    public GameObject videoForCoinsMenu;
}
