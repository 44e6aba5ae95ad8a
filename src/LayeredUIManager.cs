/*
 * The menu's layered screens: the games list, the load game panel and the shared back button.
 */
using UnityEngine;
using UnityEngine.UI;

public class LayeredUIManager : MySingleton<LayeredUIManager>
{
    public static LayeredUIManager instance => Instance;

    [SerializeField] public Button backButton;
    [SerializeField] public BaseMenuPanel gamesPanel;
    [SerializeField] public LoadGamePanel loadGamePanel;
}
