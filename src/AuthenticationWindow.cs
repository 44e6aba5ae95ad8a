/*
 * Window that asks the player to sign in before using the Workshop; it starts hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class AuthenticationWindow : MonoBehaviour
{
    [SerializeField] public Button closeButton;

    public void Start()
    {
        closeButton.onClick.AddListener(() => gameObject.SetActive(false));
    }

    public static void LoadAuthenticationWindow()
    {
        AuthenticationWindow window = FindObjectOfType<AuthenticationWindow>(true);
        if (window != null)
            window.gameObject.SetActive(true);
    }
}
