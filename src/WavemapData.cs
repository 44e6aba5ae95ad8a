using System;
using System.Collections.Generic;

/// <summary>
/// Scenario data to load onto the grid: capitals and nations. Coordinates are centred on the grid
/// (cell x - width / 2, cell y - height / 2).
/// </summary>
[Serializable]
public class WavemapData
{
    public List<CoordinateInformation> capitals = new List<CoordinateInformation>();
    public List<Nation> nations = new List<Nation>();

    [Serializable]
    public class CoordinateInformation
    {
        public int x;
        public int y;

        public CoordinateInformation(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }

    /// <summary>
    /// A nation as the scenario data stores it: id, name and its tiles.
    /// </summary>
    [Serializable]
    public class NationInformation
    {
        public int nationID;
        public string nationName;
        public List<CoordinateInformation> tiles = new List<CoordinateInformation>();
    }
}
