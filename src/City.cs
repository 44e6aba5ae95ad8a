using System;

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
    /// Only a nation's capital city counts as core; throws if the rightful owner is null and reads
    /// a null capital's city otherwise.
    /// </summary>
    public bool isCore() { return this == rightfulOwner.capital.city; }

    /// <summary>
    /// A core city taken by anyone but its rightful owner is removed outright rather than changing
    /// hands.
    /// </summary>
    public void OnOnwerChanged()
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
