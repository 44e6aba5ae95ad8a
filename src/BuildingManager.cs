using System.Collections.Generic;

/// <summary>
/// The cities in play; _cities is City.all, the cities held by the nations in play.
/// </summary>
public class BuildingManager
{
    public static BuildingManager Instance = new BuildingManager();

    public List<City> _cities => City.all;
}
