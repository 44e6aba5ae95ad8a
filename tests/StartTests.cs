/*
 * Checks that the menu, map editor and game scenes each load through the shell and show their
 * expected objects.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void EachSceneLoadsAndShowsItsObjects()
    {
        World.Start();
        string menu = World.Run("click newGameTgl", "show newGameView");
        Assert.Contains("newGameView", menu);
        Assert.DoesNotContain("error:", menu);
        Assert.Contains("EditorMap", World.Run("scene MapEditor", "tree"));
        Assert.Contains("ShadeOfWar", World.Run("scene Game", "tree FOV"));
        // After "scene Game" the active Unity scene is named MainScenario.
        Assert.Equal("MainScenario", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
