using System.IO;
using UnityEngine;

/// <summary>A fresh player for each test: its own data folder, a clean engine, then the first scene.</summary>
public static class World
{
    public static string DataDir;

    public static string Start(string scene = "Menu")
    {
        DataDir = Path.Combine(Path.GetTempPath(), "program-test-" + System.Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataDir);
        System.Environment.SetEnvironmentVariable("PROGRAM_DATA_DIR", DataDir);
        PlayerPrefs.Reload();
        EngineHost.Reset();
        // What a new start of the program has: no game chosen in the menu.
        Settings.dataToLoadInGame = null;
        Settings.initState = Settings.InitState.PlayEmptyMap;
        Game.currentGameParameters = null;
        EngineHost.SceneBuilder = null;
        string output = Shell.Run("frames 0");
        return scene == "Menu" ? output : output + Shell.Run("scene " + scene);
    }

    /// <summary>Runs command lines in order and returns all that was printed.</summary>
    public static string Run(params string[] lines)
    {
        string output = "";
        foreach (string line in lines) output += Shell.Run(line);
        return output;
    }
}
