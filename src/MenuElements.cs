using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The quiz scene's shared elements: the loading indicator, the panel that holds the choice cells and their toggle group.
/// </summary>
public class MenuElements : MonoBehaviour {
    public static MenuElements instance;
    public GameObject indicator;
    public GameObject scrollPanel;
    public ToggleGroup toggleGroup;

    public static MenuElements GetInstance()
    {
        if (instance == null) {
            instance = GameObject.FindObjectOfType<MenuElements> ();
        }
        return instance;
    }
}
