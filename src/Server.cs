/*
 * The requests a client sends when editing the map. There is no remote server: each request is
 * applied to the local game at once and the changed tiles are queued for redraw.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Server
{
    /// <summary>
    /// Spawns a new nation on the tile. Its capital city stands there and is its national core.
    /// </summary>
    public static void ClientManualSpawn(LandTile location)
    {
        List<Nation> nations = NationsManager.Instance._nations;
        if (location.owner != null || location.city != null)
            return;

        Nation nation = new Nation()
        {
            id = nations.Count == 0 ? 0 : nations.Max(n => n.id) + 1,
            name = Names.GetNameCodeAsString(Names.GetRandomNameCode()),
            color = MapUtils.GetRandomColor(MapUtils.ColorScheme.Classic),
            pos = location.position
        };
        SpawnManager.AddMissingLists(nation);
        nation._displayColor = nation.color;
        // Nations placed by hand can be deleted again in setup.
        nation._isDynamic = true;
        nations.Add(nation);

        location.NewNationOnTile(nation);
        nation.capital = location;
        City capital = AddCity(nation, location, "Capital of " + nation.name);
        nation._cores.Add(capital);

        Map.Instance.AddToUpdateTiles(location);
    }

    /// <summary>
    /// Founds a city of the nation on the tile; with Settings.spawnCitiesAsCores it becomes a core.
    /// </summary>
    public static void ClientAddCity(Nation nation, LandTile tile)
    {
        if (tile.city != null)
            return;

        City city = AddCity(nation, tile, nation.name + " " + (nation.cities.Count + 1));
        if (Settings.spawnCitiesAsCores)
            nation._cores.Add(city);

        Map.Instance.AddToUpdateTiles(tile);
    }

    static City AddCity(Nation nation, LandTile tile, string name)
    {
        City city = new City()
        {
            owner = nation,
            tile = tile,
            name = name,
            founderName = name
        };
        city.SetRightfulOwner(nation);
        tile.city = city;
        nation.cities.Add(city);
        return city;
    }

    /// <summary>
    /// Changes the border of every tile of the nation.
    /// </summary>
    public static void ClientBorderModify(Nation nation, LandTile.BorderModifyMode mode)
    {
        foreach (LandTile tile in nation.tiles)
            ModifyBorder(tile, nation, mode);
    }

    /// <summary>
    /// Changes the border of one tile; an added border belongs to the territory tool's nation.
    /// </summary>
    public static void ClientBorderModify(LandTile tile, LandTile.BorderModifyMode mode)
    {
        ModifyBorder(tile, Session.Instance.setupState.territoryTool.nation, mode);
    }

    /// <summary>
    /// Add draws the nation's border on the tile (its id), Remove clears it (-1), and Restore puts
    /// back the border of the loaded game, or none without one. The border is shown on the border
    /// layer in its nation's colour; saving the scenario makes it the tile's owner.
    /// </summary>
    static void ModifyBorder(LandTile tile, Nation nation, LandTile.BorderModifyMode mode)
    {
        switch (mode)
        {
            case LandTile.BorderModifyMode.Add:
                tile.borderGraphic = nation != null ? nation.id : -1;
                break;
            case LandTile.BorderModifyMode.Remove:
                tile.borderGraphic = -1;
                break;
            case LandTile.BorderModifyMode.Restore:
                tile.borderGraphic = GameLoader.hasLoadedGame ? Client.provinceData[tile.provinceId] : -1;
                break;
        }

        Nation territory = GameView.GetClock().getNationByID(tile.borderGraphic);
        MapManager.Instance.UpdateTerrorMapGridCell(tile, territory != null ? territory.color : new Color(0, 0, 0, 0));
    }
}
