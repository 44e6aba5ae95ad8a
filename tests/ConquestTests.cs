using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ConquestTests
{
    /// <summary>A 10x6 land scenario: nation 1 holds columns 0-4 (cities (1,2) capital, (3,4), (0,5)), nation 2 columns
    /// 5-9 (cities (8,2) capital, (6,1)), nation 3 is landless; 1 and 2 are at war.</summary>
    static GameData Data()
    {
        var d = new GameData { version = Application.version, width = 10, height = 6, nations = new List<NationBase>(), cities = new List<SaveCity>(), alliances = new List<Alliance>(),
            wars = new List<War> { new War { attackers = new List<int> { 1 }, defenders = new List<int> { 2 }, attackersLeft = new List<int> { 1 }, defendersLeft = new List<int> { 2 }, targetLength = 100 } },
            terrain = Enumerable.Repeat(LandTile.Type.Land, 60).ToList(), owner = Enumerable.Range(0, 60).Select(i => i % 10 < 5 ? 1 : 2).ToList() };
        foreach (var (id, x, y) in new[] { (1, 1, 2), (2, 8, 2), (3, 0, 0) })
            d.nations.Add(new NationBase { id = id, name = "N" + id, pos = new Vector2Int(x, y), color = new Color(0.3f * id, 0.5f, 0.2f, 1), destroyed = id == 3,
                revoltIds = new List<int>(), killedIds = new List<int>(), lives = new List<Life> { new Life { s = -1 } }, puppetIds = new List<int>() });
        foreach (var (x, y, r) in new[] { (1, 2, 1), (3, 4, 1), (0, 5, 1), (8, 2, 2), (6, 1, 2) })
            d.cities.Add(new SaveCity { x = x, y = y, n = $"C{x}{y}", r = r });
        return d;
    }

    static List<Nation> Play(GameData data)
    {
        World.Start();
        Settings.dataToLoadInGame = new DataCollection { dataType = DataCollection.DataType.Scenario, mapName = "land", gameData = data };
        Game.LoadGame();
        World.Run("scene Game", "frames 2");
        return Nation.all.ToList();
    }

    static LandTile T(int x, int y) => Map.grid.GetValue(x, y);

    /// <summary>The tile's colour on the territory map.</summary>
    static float Red(LandTile t) => t.dependentTexture[0].GetPixel(t.x, t.y).r;

    [Fact]
    public void RevoltFromTheCityPopupMakesTheCityTheRebelsCapital()
    {
        GameData data = Data();
        data.nations[0].revoltIds.Add(3);
        List<Nation> n = Play(data);
        Nation owner = n[0], rebel = n[2];
        LandTile tile = T(3, 4);
        City city = tile.city;
        World.Run("mouse 1.5 1.5", "press", "mouse 3 4", "press", "click revoltButton", "frames 1");

        Assert.Equal((rebel, rebel, tile, city, tile), (tile.owner, city.rightfulOwner, rebel.capital, tile.city, city.tile));
        Assert.Equal(new[] { city }, rebel.cities);
        Assert.Equal(new[] { tile }, rebel.tiles);
        Assert.Equal((false, 1), (rebel.destroyed, rebel.originId));
        // The old owner keeps its own capital city where it was.
        Assert.Equal((T(1, 2), T(1, 2)), (owner.capital, owner.capital.city.tile));
        Assert.DoesNotContain(tile, owner.tiles);
        Assert.DoesNotContain(city, owner.cities);
        Assert.Equal(rebel.color.r, Red(tile), 2);
    }

    [Fact]
    public void AnnexingMovesTilesAndCitiesAndARetakenCoreMovesTheCapitalWithItsCeBonuses()
    {
        GameData data = Data();
        data.nations[0].killedIds.Add(2);
        data.nations[0].originId = 2;
        List<Nation> n = Play(data);
        Nation a = n[0], b = n[1];

        T(5, 2).AnnexTile(a);
        Assert.Equal(a, T(5, 2).owner);
        Assert.Contains(T(5, 2), a.tiles);
        Assert.DoesNotContain(T(5, 2), b.tiles);
        Assert.Equal(a.color.r, Red(T(5, 2)), 2);

        // A city tile leaves the loaded owner's lists; the city joins the attacker's.
        City city = T(6, 1).city;
        T(6, 1).AnnexTile(a);
        Assert.DoesNotContain(T(6, 1), b.tiles);
        Assert.DoesNotContain(city, b.cities);
        Assert.Contains(city, a.cities);

        City core = T(3, 4).city;
        T(3, 4).AnnexTile(b);
        Assert.DoesNotContain(core, a.cities);
        Assert.Contains(core, b.cities);
        // Taking its core back moves a's capital to its best-placed city; the CE bonuses weigh the nation it took it from.
        T(3, 4).AnnexTile(a);
        CEOParameters p = GameParameters.instance.coreParameters;
        Assert.Equal((T(0, 5), a), (a.capital, T(3, 4).owner));
        Assert.Equal(p.killAbsorbedBonus + p.separatistAbsorbedCore - p.revoltSplit, a.combatEfficiency);
        Assert.DoesNotContain(core, b.cities);
        // On its own city tile, another a city that has lost its tile link (the old capital's) means no stealing.
        Assert.False(T(0, 5).ConquestWouldCauseStealing(a));

        T(2, 2).KillTile();
        Assert.Null(T(2, 2).owner);
        Assert.DoesNotContain(T(2, 2), a.tiles);
    }

    [Fact]
    public void ASeizedTileTakesItsNeighboursAndTheWarsAttackDaysKeepOwnersListsAndColoursTogether()
    {
        List<Nation> n = Play(Data());
        Nation a = n[0], b = n[1];
        T(5, 3).SeizeTile(a);
        Assert.Equal((a, b, a, b), (T(5, 3).owner, T(5, 3).previousOwner, T(6, 3).owner, T(6, 3).previousOwner));
        Assert.Contains(T(6, 3), a.tiles);
        Assert.DoesNotContain(T(6, 3), b.tiles);

        // On a's attack b takes the seized tile back, and the neighbours that go with it do not hand it back to a;
        // each tile stays land, in its owner's list only, in its colour.
        World.Run("frames 12 0.1");
        Assert.Equal(b, T(5, 3).owner);
        Assert.All(Map.grid.values, t => Assert.Equal((t.owner == a, t.owner == b, true, t.owner.color.r),
            (a.tiles.Contains(t), b.tiles.Contains(t), t.isLand, Mathf.Round(Red(t) * 100) / 100)));
    }

    [Fact]
    public void TileChecksReadTheCapitalAndMapEdgeAndANationWithoutCapitalRetakesItsCore()
    {
        List<Nation> n = Play(Data());
        Nation a = n[0];
        Assert.Equal((true, false), (T(3, 4).IsOwnedNonCoreCity(T(3, 4).city), T(1, 2).IsOwnedNonCoreCity(T(1, 2).city)));
        Assert.Equal((false, true), (T(0, 3).isSafe(), T(2, 3).isSafe()));
        Assert.Equal((true, false), (T(0, 3).ConquestWouldCauseStealing(a), T(9, 3).ConquestWouldCauseStealing(a)));
        // b takes a's cities, seizing its capital; without a capital or another city, a's retaken core becomes its capital.
        T(3, 4).AnnexTile(n[1]);
        T(0, 5).AnnexTile(n[1]);
        T(1, 2).SeizeTile(n[1]);
        Assert.Equal((null, n[1]), (a.capital, T(1, 2).owner));
        T(3, 4).AnnexTile(a);
        Assert.Equal((T(3, 4), T(3, 4).city), (a.capital, a.capital.city));

        City city = T(6, 1).city;
        T(6, 1).PaintTile(a);
        Assert.DoesNotContain(city, n[1].cities);
        T(0, 0).SetType(new Color(1, 0, 0, 84 / 255f));
        Assert.False(T(0, 0).isOwnable);
    }

    [Fact]
    public void TrucesRunOutAndAnAllianceDisbandsWithItsLastMember()
    {
        GameData data = Data();
        data.wars[0].targetLength = 1;
        List<Nation> n = Play(data);
        Nation a = n[0], b = n[1];
        World.Run("frames 12 0.1");
        Assert.True(b.HasTruceWith(a, out Truce truce));
        World.Run($"frames 1 {truce.endYear}");
        Assert.False(b.HasTruceWith(a, out _));

        Alliance pact = a.alliance;
        pact.ids.Add(b.id);
        (b.alliance, b.allianceIsPrimary) = (pact, false);
        Assert.True(b.IsAlliedTo(a));
        Assert.Equal((a.color, a.cities.Count + b.cities.Count), (pact.GetColor(), pact.GetArea()));
        pact.RemoveFromAlliance(a);
        Assert.Equal(b.color, pact.GetColor());
        pact.RemoveFromAlliance(b);
        Assert.DoesNotContain(pact, AllianceManager.Instance.alliances);
        Assert.Null(a.alliance);
    }
}
