/*
 * Checks GameData on its own, without a running scene: version comparison, the conversion applied
 * to saves older than 0.31.0, deep copying, the save compatibility table and the terrain type
 * lists. Each case builds its data through Data, which fills every list, so no step meets a null
 * collection.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class GameDataTests
{
    /// <summary>
    /// Builds one nation alive from year 10 to 40, with origin 1, killer 2 and no lives yet. It is
    /// alone in its alliance and owns the single land tile.
    /// </summary>
    static GameData Data(string version) => new GameData
    {
        version = version,
        nations = new List<NationBase> { new NationBase { id = 3, startYear = 10, endYear = 40, originId = 1, killerId = 2, lives = new List<Life>(), revoltIds = new List<int>(), killedIds = new List<int>(), puppetIds = new List<int>() } },
        cities = new List<SaveCity>(),
        alliances = new List<Alliance> { new Alliance { name = "A", ids = new List<int> { 3 } } },
        wars = new List<War>(),
        terrain = new List<LandTile.Type> { LandTile.Type.Land },
        owner = new List<int> { 3 }
    };

    [Fact]
    public void VersionsCompareByWeightedParts()
    {
        Assert.True(Data("0.31.0").IsVersionOrNewerThan("0.30.9"));
        Assert.False(Data("0.30.9").IsVersionOrNewerThan("0.31.0"));
        Assert.Equal(3100, Data("0").VersionToInt("0.31.0"));
    }

    [Fact]
    public void OlderSavesGetOneLifeFromTheirYears()
    {
        var old = Data("0.30.0");
        old.ApplyDifferencesFromOlderVersions();
        Life life = Assert.Single(old.nations[0].lives);
        // The converted life negates the nation's years and swaps them. Start -40 comes from
        // endYear 40, and end -10 comes from startYear 10.
        Assert.Equal((-40, -10, 1, 2), (life.s, life.e, life.o, life.k));

        var current = Data("0.31.0");
        current.ApplyDifferencesFromOlderVersions();
        // A 0.31.0 save is left as it is, so its empty lives list stays empty.
        Assert.Empty(current.nations[0].lives);
    }

    [Fact]
    public void DeepCopyIsIndependent()
    {
        var data = Data("1.3.1");
        var copy = data.DeepCopy();
        // Changes to the copy's alliance ids, owner and terrain lists must not reach the original,
        // so each list has to be copied rather than shared.
        copy.alliances[0].ids.Add(9);
        copy.owner[0] = 7;
        copy.terrain[0] = LandTile.Type.Water;
        Assert.Equal(new List<int> { 3 }, data.alliances[0].ids);
        Assert.Equal(3, data.owner[0]);
        Assert.Equal(LandTile.Type.Land, data.terrain[0]);
        Assert.Equal(3, copy.nations[0].id);
    }

    [Fact]
    public void SaveVersionTableListsEarlierVersions()
    {
        Assert.Contains("1.0.1", Constants.compatibleGameVersionsForSave[UnityEngine.Application.version]);
        Assert.DoesNotContain("1.3.0", Constants.compatibleGameVersionsForSave["1.2.0"]);
    }

    [Fact]
    public void TerrainListsFollowTheTilesRules()
    {
        var grid = new SimpleGrid<LandTile>(1, 1, null);
        foreach (LandTile.Type t in Constants.LANDTYPES_TERRAIN.Concat(Constants.LANDTYPES_WATER))
        {
            var tile = new LandTile(t, grid, 0, 0);
            // For every terrain and water type, a tile must be in LANDTYPES_NON_LAND exactly when
            // it is not land. It must also be in LANDTYPES_UNCLAIMABLE exactly when it can't be
            // owned.
            Assert.Equal((!tile.IsLand(), !tile.IsOwnable()), (Constants.LANDTYPES_NON_LAND.Contains(t), Constants.LANDTYPES_UNCLAIMABLE.Contains(t)));
        }
    }
}
