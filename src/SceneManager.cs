/*
 * The game's scene changes. Global, so it stands in front of Unity's SceneManager in every file;
 * LoadScene and GetActiveScene hand on to Unity's.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneManager
{
    public static readonly SceneManager Instance = new SceneManager();

    public static void ChangeScene(string sceneName)
    {
        LoadScene(sceneName);
    }

    public static void LoadScene(string sceneName)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
    }

    public static Scene GetActiveScene()
    {
        return UnityEngine.SceneManagement.SceneManager.GetActiveScene();
    }

    public void ChangeSceneToMainMenu()
    {
        ChangeScene("Menu");
    }

    public void ChangeSceneToDesktop()
    {
        Application.Quit();
    }
}
