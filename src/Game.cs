/*
 * The game about to be played. LoadGame takes the data chosen in the menu
 * (Settings.dataToLoadInGame), picks how the game starts from its kind, and fills
 * currentGameParameters with its name and the land of each tile.
 */
using System.Collections.Generic;

public static class Game
{
    public class Parameters
    {
        public string name;
        public LandData landData;
    }

    /// <summary>
    /// The land type of each tile, indexed x + y * width.
    /// </summary>
    public class LandData
    {
        public List<LandTile.Type> values;
        public int width = GameData.DEFAULT_MAP_WIDTH, height = GameData.DEFAULT_MAP_HEIGHT;
    }

    public static Parameters currentGameParameters;

    public static void LoadGame()
    {
        DataCollection data = Settings.dataToLoadInGame;
        if (data == null)
        {
            Settings.initState = Settings.InitState.PlayEmptyMap;
            currentGameParameters = null;
            return;
        }

        switch (data.dataType)
        {
            case DataCollection.DataType.Save:
                Settings.initState = Settings.InitState.PlaySave;
                break;
            case DataCollection.DataType.Scenario:
                Settings.initState = Settings.InitState.PlayScenario;
                break;
            default:
                Settings.initState = Settings.InitState.PlayEmptyMap;
                break;
        }

        currentGameParameters = new Parameters
        {
            name = data.name,
            landData = data.gameData != null ? new LandData { values = data.gameData.terrain, width = data.gameData.width, height = data.gameData.height } : new LandData(),
        };
    }
}
