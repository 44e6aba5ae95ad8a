using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A settlement on one land tile, with a current owner and a rightful owner that can differ after
/// conquest.
/// </summary>
public class City
{
    public Nation owner;
    public Nation _rightfulOwner;
    public LandTile tile;
    public string name;
    Action _onCityDestroyed;
    public event Action onCityDestroyed { add { _onCityDestroyed = (Action)Delegate.Combine(_onCityDestroyed, value); } remove { _onCityDestroyed = (Action)Delegate.Remove(_onCityDestroyed, value); } }
    public Nation rightfulOwner
    {
        get { return _rightfulOwner; }
        set { _rightfulOwner = value; }
    }

    /// <summary>
    /// The cities held by the nations in play.
    /// </summary>
    public static List<City> all => Nation.all.SelectMany(n => n.cities).Distinct().ToList();

    static int nextId;
    public readonly int id = nextId++;
    public string founderName = string.Empty;
    public Nation cultureNation;
    public float cultureNationTimer;
    public Population population = new Population();
    public Action<Tuple<City>> EventOnCityClicked;

    /// <summary>
    /// Turns left until unrest from the last rebellion has ceased.
    /// </summary>
    public int turnsTillNoRebel;

    // === Other names of the same values ===
    public Nation nation { get => owner; set => owner = value; }
    public Nation _nation => owner;
    public string cityName { get => name; set => name = value; }
    public string _name => name;

    /// <summary>
    /// The city stands for its own transform: its position is its tile's cell as a world position
    /// (cells of one unit from the origin).
    /// </summary>
    public City transform => this;
    public Vector3 position => new Vector3(tile.x, tile.y, 0f);

    /// <summary>
    /// The city is its owner's capital.
    /// </summary>
    public bool capital => owner != null && owner.capital != null && owner.capital.city == this;
    public bool isPuppet => owner.puppetMaster != null;
    public bool isSleeping => owner.aiDisabled;
    public int badLuckCounter => Mathf.Max(0, -owner.luck);
    public int goodLuckCounter => Mathf.Max(0, owner.luck);

    /// <summary>
    /// A city counts as alive while the owner of its tile still holds it, as Unity's check reads a
    /// destroyed object as false.
    /// </summary>
    public static implicit operator bool(City city)
    {
        return city != null && city.tile != null && city.tile.owner != null && city.tile.owner.cities.Contains(city);
    }

    /// <summary>
    /// A rebellion can start once unrest from the last one has ceased.
    /// </summary>
    public bool CanSpawnRebellion()
    {
        return turnsTillNoRebel == 0;
    }

    /// <summary>
    /// The culture nation becomes the city's rightful owner and the city one of its cores; without
    /// one the city stops being a core.
    /// </summary>
    public void TurnIntoCore()
    {
        if (rightfulOwner != null)
            rightfulOwner._cores.Remove(this);

        if (cultureNation == null)
            return;

        SetRightfulOwner(cultureNation);
        cultureNation._cores.Add(this);
    }

    /// <summary>
    /// Redraws the city's tile, whose crossing display follows the view settings.
    /// </summary>
    public void SetCrossing()
    {
        MapManager.Instance.UpdateTerrorMapGridCell(tile);
    }

    /// <summary>
    /// The city's people, their gold and their military.
    /// </summary>
    public class Population
    {
        public float value;
        public Amount gold = new Amount();
        public Amount totalMilitary = new Amount();
    }

    public class Amount
    {
        public float value;
        public double valueD => value;
    }

    /// <summary>
    /// Only a nation's capital city counts as core; throws if the rightful owner is null and reads
    /// a null capital's city otherwise.
    /// </summary>
    public bool isCore() { return this == rightfulOwner.capital.city; }

    /// <summary>
    /// A core city taken by anyone but its rightful owner is removed outright rather than changing
    /// hands.
    /// </summary>
    public void OnOwnerChanged()
    {
        if (isCore() && rightfulOwner != owner)
        {
            DestroyCity();
        }
    }

    /// <summary>
    /// Listeners run first, while the tile and owner links are still intact.
    /// </summary>
    public void DestroyCity()
    {
        if (_onCityDestroyed != null)
        {
            _onCityDestroyed();
        }

        // The owner is read before removal so the neighbour cleanup below still walks that
        // nation's tiles.
        Nation own = tile.owner;
        tile.owner.cities.Remove(this);
        own.cities.Remove(this);
        foreach (LandTile landTile in own.tiles)
        {
            // Any neighbour link of the owner's tiles that points at a tile holding this city is
            // cleared, so no tile keeps a path to it.
            landTile.pright = (landTile.pright == null) ? null : ((!(landTile.pright.city == this)) ? landTile.pright : null);
            landTile.pleft = (landTile.pleft == null) ? null : ((!(landTile.pleft.city == this)) ? landTile.pleft : null);
            landTile.pup = (landTile.pup == null) ? null : ((!(landTile.pup.city == this)) ? landTile.pup : null);
            landTile.pdown = (landTile.pdown == null) ? null : ((!(landTile.pdown.city == this)) ? landTile.pdown : null);
        }
    }

    public void SetRightfulOwner(Nation n)
    {
        _rightfulOwner = n;
    }

    public override string ToString() { return name; }
}
