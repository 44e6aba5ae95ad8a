/*
 * One map cell and the rules for changing who owns it. Each tile keeps its terrain and the colour
 * and cost that follow from it, links to its four neighbours, an owner and previous owner, an
 * optional city, and the gCost, hCost, fCost and cameFromNode fields used by path search.
 * UpdateOwner is the full ownership change: callbacks, tile and city lists, neighbours,
 * surrounding safety, map redraw, in that order. ConquestThisTile, PaintTile, SetupTile,
 * NewNationOnTile and KillTile set the same fields more directly. A tile can subscribe
 * OnNationAttack to its nation's nationAttack event; when the event fires, an unsafe tile whose
 * previous owner differs tries to go back to that owner through MapManager.attemptMove.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class LandTile
{
    /// <summary>
    /// Each alias shares the value of its terrain, so Type.PLAIN == Type.Land is true, and a switch
    /// cannot list both names of one value. NULL (-1) lies outside the range of terrains.
    /// </summary>
    public enum Type {  Water, Land, Crossing, Desert, Hill, Mountain,
        // The other names the code uses for the same terrains; NULL is "no terrain chosen".
        WATER = Water, LAND = Land, CROSSING = Crossing, DESERT = Desert, HILL = Hill, MOUNTAIN = Mountain,
        PLAIN = Land, OCEAN = Water, HillLand = Hill, NULL = -1 }

    public enum BorderModifyMode { Add, Remove, Restore }

    /// <summary>
    /// Chooses the branch in AlertSurroundingTiles: when true, a throwaway handler is added to and
    /// removed from each neighbour's cached attack delegate; when false, that delegate is invoked.
    /// </summary>
    public static bool _insertDelegatesDuringSafetyCheck = false;

    /// <summary>
    /// Raw stored terrain. The type property reads Desert as Land, while IsLand, HasWasteland and
    /// the colour and cost lookups use this raw value.
    /// </summary>
    public Type _type = Type.Water;
    public bool _isLand;
    public bool _isOwnable;
    /// <summary>
    /// Path-search scores: CalculateFCost sets fCost to gCost plus hCost. cameFromNode links back
    /// to the tile the search reached this one from.
    /// </summary>
    public int gCost = 0;
    public int hCost = 0;
    public int fCost = 0;
    public LandTile cameFromNode;
    public readonly int x;
    public readonly int y;
    /// <summary>
    /// Set by the constructor as the grid fills; null at the map edge. UpdateNeighbours and
    /// AlertSurroundingTiles skip null links.
    /// </summary>
    public LandTile pright;
    public LandTile pleft;
    public LandTile pup;
    public LandTile pdown;
    public City city;
    public int defensiveness;
    /// <summary>
    /// Written by UpdateRevoltSafety. OnNationAttack acts only while this is false, and
    /// UpdateCallbacks can be told to subscribe only unsafe tiles.
    /// </summary>
    public bool safe;
    public int landValue;
    public int _health;

    /// <summary>
    /// Invoked directly by AlertSurroundingTiles and WakeUpEnemies; while it is null, the tile is
    /// skipped by both.
    /// </summary>
    Action _cachedNationAttack;
    public event Action cachedNationAttack { add { _cachedNationAttack = (Action)Delegate.Combine(_cachedNationAttack, value); } remove { _cachedNationAttack = (Action)Delegate.Remove(_cachedNationAttack, value); } }
    public Nation _previousOwner;

    public Nation previousOwner { get => _previousOwner; set => _previousOwner = value; }

    /// <summary>
    /// Cleared on every ownership path (UpdateOwner, SetupTile, PaintTile, ConquestThisTile,
    /// KillTile, NewNationOnTile).
    /// </summary>
    Action _onOwnerChanged;
    public event Action onOwnerChanged { add { _onOwnerChanged = (Action)Delegate.Combine(_onOwnerChanged, value); } remove { _onOwnerChanged = (Action)Delegate.Remove(_onOwnerChanged, value); } }
    public Nation _owner;

    public Nation owner { get => _owner; set => _owner = value; }

    /// <summary>
    /// Desert reads as Land here, so isOwnableLand and other callers of type treat deserts as plain
    /// land. For example, after SetType(Type.Desert) _type holds Desert but type returns Land.
    /// </summary>
    public Type type 
    {
        get
        {
            if (_type == Type.Desert)
            {
                return Type.Land;
            }
            return _type;
        }
        set => _type = value;
    }
    public bool isLand { get => _isLand; set => _isLand = value; }
    public bool isOwnable { get => _isOwnable; set => _isOwnable = value; }


    public bool isOwnableLand()
    {
        return type == Type.Land && isOwnable;
    }

    /// <summary>
    /// Reads a painted pixel. The tile starts as unowned water. A fully transparent pixel, or one
    /// whose alpha is within half of one 8-bit step of 0.3294, stays water. Four RGB triples are
    /// matched through TerrorMapUI.IsColorEqual to water, mountain, hill and desert. Any other
    /// colour becomes ownable Land. Only that last case sets isOwnable, so painted hills, mountains
    /// and deserts are not ownable.
    /// </summary>
    public void SetType(Color color)
    {
        isOwnable = false;
        type = Type.Water;
        if (color.a == 0.0000f) return;
        if (Mathf.Abs(color.a - 0.3294f) < 0.5f / 255) return;

        if (type == Type.Water)
        {
            if (TerrorMapUI.IsColorEqual(color, 0, 128, 255)) type = Type.Water;
            else if (TerrorMapUI.IsColorEqual(color, 64, 64, 64)) type = Type.Mountain;
            else if (TerrorMapUI.IsColorEqual(color, 128, 255, 128)) type = Type.Hill;
            else if (TerrorMapUI.IsColorEqual(color, 0, 255, 0)) type = Type.Desert;
            else
            {
                type = Type.Land;
                isOwnable = true;
            }
        }
    }

    /// <summary>
    /// Unlike the colour overload, hill, mountain and desert are ownable here too; water, crossing
    /// and NULL are not.
    /// </summary>
    public void SetType(Type terrain)
    {
        isOwnable = terrain == Type.Land || terrain == Type.Desert || terrain == Type.Hill || terrain == Type.Mountain;
        type = terrain;
    }

    public void CalculateFCost()
    {
        fCost = gCost + hCost;
    }

    public Vector2Int position
    {
        get { return new Vector2Int(x, y); }
    }


    /// <summary>
    /// The order of steps matters. Callbacks and tile lists run while _owner still holds the old
    /// nation, so that nation is unsubscribed, recorded as previousOwner and loses the tile.
    /// Neighbours are updated with neighbours and alertSurroundings off, so the change spreads
    /// exactly one ring and stops there.
    /// </summary>
    public void UpdateOwner(Nation newOwner, bool tileLists, bool neighbours, bool alertSurroundings, bool updateMap, bool updateCallbacks = true, bool onlyAddCallbackIfUnsafe = false)
    {
        // UpdateCallbacks must run before _owner changes; otherwise it would unsubscribe from the
        // new owner and record the new owner as previousOwner.
        if (updateCallbacks) UpdateCallbacks(newOwner, onlyAddCallbackIfUnsafe);

        //Unsubscribe from owner change event and update owner
        _onOwnerChanged = null;
        // Owner-change listeners are cleared first, so the invoke below never finds any.
        // The tile lists are updated while the old owner is still set, so it loses the tile.
        if (tileLists) UpdateInTileLists(newOwner);
        this._owner = newOwner;

        // The same updateCallbacks flag goes to each neighbour, so neighbours only move their
        // nationAttack subscription when this tile does.
        if (neighbours) UpdateNeighbours(newOwner, updateCallbacks);

        if (alertSurroundings) AlertSurroundingTiles();

        //Intelligence delegate event distribution!
        _onOwnerChanged?.Invoke();

        //Set the tile color shading on the map
        if (updateMap)
        {
            MapManager.Instance.UpdateTerrorMapGridCell(this);
        }
    }

    /// <summary>
    /// newNation must be non-null, because its tile list is read unconditionally at the end. A tile
    /// already listed is not added twice, so calling this again for the same nation changes
    /// nothing.
    /// </summary>
    public void UpdateInTileLists(Nation newNation)
    {
        if(this.owner != null && this.owner != newNation)
        {
            //Remove the owner from this tile
            this.owner.tiles.Remove(this);
        }

        // A city that passes to anyone but its rightful owner is destroyed. For example, if A is
        // the rightful owner and B takes the tile, the city is removed from the old owner's list
        // and the tile loses its city. If A retakes it, the city is kept and moved to A.
        if (this.owner != null && city != null && city.rightfulOwner != newNation)
        {
            //Destroy any city on the tile if the new nation is different from the rightful owner
            //The rightful owner is then claiming the city!
            this.owner.cities.Remove(city);

            //also remove the rightful owners old capital if we are claiming the new one
            if(city.rightfulOwner.capital != null && city.rightfulOwner.capital.city == city)
            {
                // If the city was its rightful owner's capital, both the capital tile and its city
                // link are cleared (this tile's own link is cleared below, once the city is destroyed).
                if (city.rightfulOwner.capital.city.owner != null)
                {
                    city.rightfulOwner.capital.city.owner.cities.Remove(city);
                }
                if (city.rightfulOwner.capital != this) city.rightfulOwner.capital.city = null;
                city.rightfulOwner.capital = null;
            }

            // rightfulOwner is read before DestroyCity and written back afterwards, so the
            // detached city still names its rightful owner.
            Nation rightfulOwner = city.rightfulOwner;
            city.DestroyCity();
            city.SetRightfulOwner(rightfulOwner);
            city = null;
        }

        //Add to current owner
        if(newNation.tiles.Contains(this) == false) newNation.tiles.Add(this);
        // A city that survived the step above moves to the new nation's city list; the Contains
        // check keeps that list free of duplicates.
        if (city != null && newNation.cities.Contains(city) == false) newNation.cities.Add(city);
    }

    /// <summary>
    /// The neighbours change owner with their tile lists and map cells; their callbacks move only
    /// when the tile's own do.
    /// </summary>
    public void UpdateNeighbours(Nation nation, bool updateCallbacks)
    {
        if (pright != null) pright.UpdateOwner(nation, true, false, false, true, updateCallbacks);
        if (pleft != null) pleft.UpdateOwner(nation, true, false, false, true, updateCallbacks);
        if (pup != null) pup.UpdateOwner(nation, true, false, false, true, updateCallbacks);
        if (pdown != null) pdown.UpdateOwner(nation, true, false, false, true, updateCallbacks);
    }

    /// <summary>
    /// Detaches OnNationAttack from the current owner's event and attaches it to the new owner's.
    /// With onlyAddCallbackIfUnsafe set, a tile marked safe is left unsubscribed.
    /// </summary>
    public void UpdateCallbacks(Nation newOwner, bool onlyAddCallbackIfUnsafe)
    {
        if (this.owner != null)
        {
            this.owner.nationAttack -= OnNationAttack;
        }

        // When the new owner is null, the method returns before previousOwner is written, so
        // previousOwner keeps its earlier value.
        if (newOwner == null) return;

        if (onlyAddCallbackIfUnsafe == false || this.safe == false)
        {
            newOwner.nationAttack += OnNationAttack;
        }

        this.previousOwner = this.owner;
    }

    /// <summary>
    /// First, safety is recomputed on the four neighbours and borders are redrawn. Then each
    /// neighbour that has a cached attack handler is handled: if onlyEnemies is true, every such
    /// neighbour counts; otherwise only neighbours whose owner is allied to this tile's owner
    /// count.
    /// </summary>
    public void AlertSurroundingTiles(bool onlyEnemies = false)
    {
        pright?.UpdateRevoltSafety();
        pleft?.UpdateRevoltSafety();
        pup?.UpdateRevoltSafety();
        pdown?.UpdateRevoltSafety();

        MapManager.Instance.UpdateBorders(this);

        var rightTile = pright;
        var leftTile = pleft;
        var upTile = pup;
        var downTile = pdown;

        if (_insertDelegatesDuringSafetyCheck == true)
        {
            // insert fake delegates to the delegate list to then quickly remove them to check for safety
            var fakeDelegate = new Action(() => { Debug.LogError("This delegate should not be in the delegate list!"); });
            foreach (var tile in new[] { rightTile, leftTile, upTile, downTile })
            {
                if (tile == null || tile._cachedNationAttack == null) continue;

                if (onlyEnemies || (this.owner != null && tile.owner.IsAlliedTo(this.owner)))
                {
                    tile._cachedNationAttack += fakeDelegate;  // insert delegate
                    tile._cachedNationAttack -= fakeDelegate;  // remove delegate right away to trigger a safety check
                }
            }
        }
        else
        {
            foreach (var tile in new[] { rightTile, leftTile, upTile, downTile })
            {
                if (tile == null || tile._cachedNationAttack == null) continue;
                // In the invoking branch, TerrorMapUI.isAlwaysUnsafe suppresses the call; the
                // add/remove branch does not check it.
                if (TerrorMapUI.isAlwaysUnsafe) continue;

                if(onlyEnemies || (this.owner != null && tile.owner.IsAlliedTo(this.owner)))
                {
                    tile._cachedNationAttack();
                }
            }
        }
    }

    /// <summary>
    /// Fires the neighbours' cached attack handlers first, then queues a border redraw for this
    /// cell.
    /// </summary>
    public void WakeUp()
    {
        WakeUpEnemies();

        MapManager.Instance.ScheduleBorderUpdate(this.x, this.y);
    }

    /// <summary>
    /// True for the owner's capital tile, found in its owner's tile list by position.
    /// </summary>
    public bool isTheCapital()
    {
        // owner must be non-null. Only the tile that is owner.capital, at matching coordinates,
        // returns true.
        foreach(LandTile landTile in owner.tiles)
        {
            if (landTile == owner.capital && landTile.x == this.x && landTile.y == this.y)
            {
                return true;
            }
        }
        return false;
    }

    public void AnnexTile(Nation attacker)
    {
        ConquestThisTile(attacker);
    }

    public void SeizeTile(Nation nation)
    {
        // The full update: callbacks, lists, neighbours, surrounding safety and map redraw all
        // run.
        UpdateOwner(nation, true, true, true, true);
    }

    /// <summary>
    /// Detaches the tile from previousOwner rather than from _owner, and leaves the tile unowned
    /// and unsafe. If there is no previous owner, an error is logged and nothing changes.
    /// </summary>
    public void KillTile()
    {
        if(_previousOwner == null)
        {
            Debug.LogError("Can't Kill tile becasue previous owner is null");
            return;
        }

        if (_onOwnerChanged != null)
        {
            _onOwnerChanged = null;
        }

        this._previousOwner.tiles.Remove(this);
        this._previousOwner.RandomizeCE();

        this._previousOwner = null;
        this._owner = null;
        this.safe = false;
    }

    /// <summary>
    /// Owner and previousOwner are set first, so the list step inside UpdateOwner finds the same
    /// nation and only adds the tile. updateCallbacks is false, so no nationAttack subscription is
    /// made. The redraw uses the nation's colour.
    /// </summary>
    public void SetupTile(Nation nation)
    {
        _onOwnerChanged = null;
        this._owner = nation;
        this._previousOwner = nation;

        UpdateOwner(nation, true, false, false, false, false);

        MapManager.Instance.UpdateTerrorMapGridCell(this, nation.color);
    }

    /// <summary>
    /// _owner must be non-null, since its lists are read first. The nation becomes rightful owner
    /// of any city here. If the tile is that nation's capital, the nation's pos follows it. Only a
    /// tile without a city is recoloured here, and the neighbours are alerted in both cases.
    /// </summary>
    public void PaintTile(Nation nation)
    {
        _onOwnerChanged = null;
        this._owner.tiles.Remove(this);
        this._owner.cities.Remove(this.city);
        this._owner = nation;
        this._previousOwner = nation;

        nation.tiles.Add(this);

        if (this.city != null)
        {
            this.city.SetRightfulOwner(nation);
            if (this.city.rightfulOwner.cities.Contains(this.city) == false) this.city.rightfulOwner.cities.Add(this.city);
            //If a core, move the capital position
            if (this == this.city.rightfulOwner.capital)
            {
                this.city.rightfulOwner.pos = new(this.x, this.y);
            }
        }
        else
        {
            MapManager.Instance.UpdateTerrorMapGridCell(this, nation.color);
        }

        AlertSurroundingTiles();
    }

    /// <summary>
    /// Needs the revolt's capital set to this tile (Rebel_NewCapital does so).
    /// </summary>
    public void RevoltOnTile(Nation revolt)
    {
        // Needs a city on this tile. Because revolt.capital is this tile, revolt.capital.city is
        // this.city. Setting city.tile to null and then setting revolt.capital.city.tile back to
        // this tile leaves the link in place. NewNationOnTile and then PaintTile move only the
        // revolt's own lists.
        this._previousOwner = null;
        this.city.tile = null;
        GameObject newGameObject = new GameObject("New Core");
        revolt.capital.city.tile = this;

        revolt.RandomizeCE();

        NewNationOnTile(revolt);
        PaintTile(revolt);
        newGameObject.transform.position = new Vector3(x, y, 0f);
    }

    /// <summary>
    /// TerrorMapUI.isAlwaysUnsafe forces the tile unsafe. Otherwise safe is recomputed only while
    /// needsRevoltCheck is set, and keeps its last value when it is not.
    /// </summary>
    public void UpdateRevoltSafety()
    {
        if (TerrorMapUI.isAlwaysUnsafe)
        {
            safe = false;
            return;
        }

        if (this.needsRevoltCheck)
        {
            this.safe = ConquestWouldCauseStealing(previousOwner);
        }
    }

    /// <summary>
    /// Adds the tile to the nation's list without removing it from any earlier owner's list.
    /// </summary>
    public void NewNationOnTile(Nation nation)
    {
        if (_onOwnerChanged != null)
        {
            _onOwnerChanged = null;
        }

        nation.tiles.Add(this);
        this._owner = nation;
        previousOwner = nation;
    }

    /// <summary>
    /// A null attacker is ignored, which matters because ConquestThisTile dereferences the attacker
    /// on tiles without a city.
    /// </summary>
    public void AttemptToTakeTile(Nation attacker)
    {
        if (attacker != null)
        {
            ConquestThisTile(attacker);
        }
    }

    /// <summary>
    /// On a city tile: if the attacker is the city's rightful owner, the capital is moved; the
    /// previous owner loses the tile and the city; the attacker gains the city. On a tile without a
    /// city, the current owner loses the tile and the attacker gains it. Both paths then set owner
    /// and previousOwner to the attacker and redraw the tile.
    /// </summary>
    public void ConquestThisTile(Nation attacker)
    {
        if (city != null)
        {
            if (city.rightfulOwner == attacker)
            {
                MoveCapitalToNewCore(attacker);
            }

            if (_previousOwner != null)
            {
                _previousOwner.tiles.Remove(this);
                _previousOwner.cities.Remove(city);
                _previousOwner.RandomizeCE();
            }

            if (city != null && attacker != null)
            {
                attacker.cities.Add(city);
            }
        }
        if (city == null)
        {
            if (_owner != null) _owner.tiles.Remove(this);
            attacker.tiles.Add(this);
            attacker.RandomizeCE();
        }

        _onOwnerChanged = null;
        this._owner = attacker;
        this._previousOwner = attacker;

        MapManager.Instance.UpdateTerrorMapGridCell(this, attacker.color);

        if (city == null)
        {
            // Only on tiles without a city: a nation that has no capital takes this conquered cell
            // as its capital.
            attacker.setCapitalIfNull(position);
        }

        attacker.RandomizeCE();
    }

    /// <summary>
    /// Clears the attacker's capital, then scores each of its tiles that holds a city. The score is
    /// the contour distance plus up to 30 for the share of a 5x5 block around the city that is off
    /// the map or is not an empty cell that is the tile's own or unowned land. The best city
    /// becomes the capital. When that city's rightful owner is another nation, its capital link to
    /// that city is broken.
    /// </summary>
    public void MoveCapitalToNewCore(Nation attacker)
    {
        Alliance alliance = attacker.alliance;
        City city = this.city;
        float bestScore = 0f;
        LandTile oldCapital = attacker.capital;
        {
            if (oldCapital != null) oldCapital.city = null;
            attacker.capital = null;

            foreach (LandTile landTile in attacker.tiles)
            {
                if (landTile.city != null)
                {
                    float score = MiscMaths.getLinearContourDistance(landTile, true, false, false);

                    //Add the value of surrounding land tiles:
                    int rad = 2;
                    // dif is 5, so total_count is 25, but the centre cell is skipped and at most
                    // 24 cells count. For example, 12 counted cells add 12 / 25 * 30 = 14.4.
                    int dif = rad * 2 + 1;
                    int total_count = dif * dif;
                    int count = 0;
                    for (int dx = -rad; dx <= rad; dx++)
                    {
                        for (int dy = -rad; dy <= rad; dy++)
                        {
                            if (dx == 0 && dy == 0) continue;
                            // A cell off the map counts like a foreign or occupied one.
                            if (MapManager.Instance.GetTileAt(landTile.x + dx, landTile.y + dy, out LandTile land_tile))
                            {
                                if (!(land_tile.city == null && (land_tile.owner == landTile.owner || (land_tile.type == LandTile.Type.Land && land_tile.owner == null))))
                                {
                                    count++;
                                }
                            }
                            else
                            {
                                count++;
                            }
                        }
                    }
                    score += ((float)count / total_count) * 30f;

                    // The comparison is strict and bestScore starts at 0, so a city needs a
                    // positive score to be chosen. On a tie, the first city found is kept.
                    if (score > bestScore)
                    {
                        city = landTile.city;
                        bestScore = score;
                    }
                }
            }
        }
        if (city != null && city.rightfulOwner != attacker)
        {
            if (alliance != null)
            {
                foreach (Nation nation in alliance.nations)
                {
                    if (nation.capital == null)
                    {
                        Debug.LogWarning("Found a capital missing in alliance " + nation.alliance.name);
                        continue;
                    }

                    unlinkCapital(nation.capital, city);
                }

                // The alliance records the old capital together with the chosen city.
                alliance.AddUnlink(new Alliance.UnlinkedCorePair(oldCapital, city));
            }
            else
            {
                Nation rightfulOwner = city.rightfulOwner;

                if(rightfulOwner.capital != null && rightfulOwner.capital != city.tile && rightfulOwner.capital.city == city)
                {
                    rightfulOwner.capital.city = null;
                }

                // Cleared before the call below, so unlinkCapital receives a null capital.
                rightfulOwner.capital = null;

                unlinkCapital(rightfulOwner.capital, city);
            }
        }
        // Without a city scoring above 0 the retaken core (this.city) becomes the capital.
        attacker.capital = city.tile;
        // pos follows the new capital tile.
        attacker.pos = city.tile.position;

        // The bonuses weigh the conquered tile's city (this.city) and its owner, not the new capital.
        CEOParameters coreParameters = GameParameters.instance.coreParameters;
        // Reached from ConquestThisTile before _owner is reassigned, so this.city.tile.owner is
        // still the losing nation here.
        if (attacker.killedIds.Contains(this.city.tile.owner.id))
        {
            attacker.combatEfficiency += coreParameters.killAbsorbedBonus;
            Debug.Log("gave " + attacker.name + " a CE increase of " + coreParameters.killAbsorbedBonus + " for conquering the capital of a state they killed");
        }
        if (attacker.originId == this.city.tile.owner.id)
        {
            attacker.combatEfficiency += coreParameters.separatistAbsorbedCore;
            Debug.Log("gave " + attacker.name + " a CE increase of " + coreParameters.separatistAbsorbedCore + " for conquering a state they used to control");
        }
        if (this.city.tile.owner.id == this.city.rightfulOwner.originId || this.city.tile.owner.revoltIds.Contains(this.city.rightfulOwner.id))
        {
            attacker.combatEfficiency -= coreParameters.revoltSplit;
            Debug.Log("Reduced " + attacker.name + " CE by " + coreParameters.revoltSplit + " for conquering a remnant of state they originated from (revolt)");
        }
    }

    public void OnNationAttack()
    {
        // check for bugged situations in which the tile has a delegate it should not have after its change of ownership
        if (this.owner == null || (_onOwnerChanged != null && this.owner != _onOwnerChanged.Target))
        {
            // An owner-change handler whose Target is not the current owner, or no owner at all,
            // triggers a resubscription to the current owner's nationAttack event.
            Debug.LogError("Delegate Bug detected! owner: " + this.owner + "   target owner: " + _onOwnerChanged?.Target);
            this.UpdateCallbacks(this.owner, false);
        }
        if (!safe)
        {
            if (previousOwner != null && previousOwner != owner)
            {
                LandTile landTile = MapManager.Instance.GetTileAt(x, y);
                // previousOwner is tried as the one moving back onto this cell against the current
                // owner.
                if (MapManager.Instance.attemptMove(x, y, previousOwner, owner))
                {
                    if (landTile.owner != previousOwner)
                    {
                        landTile.AttemptToTakeTile(previousOwner);
                    }
                    landTile.owner.RandomizeCE();
                }
                else
                {
                    // If the move fails, the tile still returns to previousOwner, with lists,
                    // neighbours and map updated but callbacks left as they are.
                    landTile.UpdateOwner(previousOwner, true, true, false, true, false, false);
                }
            }
            else
            {
                // With no different previous owner, the alarm is passed on to the neighbours
                // instead.
                WakeUpEnemies();
            }
        }
    }

    public void WakeUpEnemies()
    {
        // Neighbours are looked up through MapManager here instead of the stored links, and each
        // neighbour's handler fires regardless of who owns it.
        LandTile rightTile = MapManager.Instance.GetTileAt(x + 1, y);
        LandTile leftTile = MapManager.Instance.GetTileAt(x - 1, y);
        LandTile upTile = MapManager.Instance.GetTileAt(x, y + 1);
        LandTile downTile = MapManager.Instance.GetTileAt(x, y - 1);
        foreach (LandTile tile in new[] { rightTile, leftTile, upTile, downTile })
        {
            if (tile == null || tile._cachedNationAttack == null) continue;
            tile._cachedNationAttack();
        }
    }

    /// <summary>
    /// A neighbour off the map, like one that is not the owner's, leaves the tile unsafe.
    /// </summary>
    public bool isSafe()
    {
        // An unowned tile counts as safe; an owned one needs all four neighbours held by the same
        // owner.
        return  owner == null
            || (MapManager.Instance.GetTileAt(x + 1, y)?.owner == owner
            && MapManager.Instance.GetTileAt(x - 1, y)?.owner == owner
            && MapManager.Instance.GetTileAt(x, y + 1)?.owner == owner
            && MapManager.Instance.GetTileAt(x, y - 1)?.owner == owner);
    }

    /// <summary>
    /// A tile counts as third party when it is owned by a nation outside the attacker's alliance.
    /// </summary>
    public bool IsThirdParty(LandTile tile, Nation attacker)
    {
        return tile != null && tile.owner != null && !tile.owner.IsAlliedTo(attacker);
    }

    /// <summary>
    /// Returns true when no neighbour is third party, or when a city rightfully owned by the
    /// attacker, but not this one, has lost its tile's city link. If this tile's city is owned by
    /// the attacker and any of the attacker's rightful cities has lost its link, the method returns
    /// false first. attacker.capital.city must be non-null.
    /// </summary>
    public bool ConquestWouldCauseStealing(Nation attacker)
    {
        bool justStealWouldHappen = false;
        foreach (City city in attacker.capital.city.rightfulOwner.cities)
        {
            if (city.rightfulOwner == attacker
                && city != this.city
                && city.tile.city == null)
            {
                justStealWouldHappen = true;
            }
        }
        if (city != null)
        {
            if (city.owner == attacker)
            {
                foreach (City city2 in attacker.cities)
                {
                    if (city2.rightfulOwner == attacker && city2.tile.city == null) return false;
                }
            }
        }
        return
            (
                !(
                    IsThirdParty(MapManager.Instance.GetTileAt(x + 1, y), attacker)
                    || IsThirdParty(MapManager.Instance.GetTileAt(x - 1, y), attacker)
                    || IsThirdParty(MapManager.Instance.GetTileAt(x, y + 1), attacker)
                    || IsThirdParty(MapManager.Instance.GetTileAt(x, y - 1), attacker)
                )
            )
            || justStealWouldHappen;
    }

    /// <summary>
    /// An unsafe tile needs a previousOwner to subscribe to; a safe one subscribes to nothing.
    /// </summary>
    public void SetupInitialDelegates()
    {
        this.UpdateRevoltSafety();

        if (this.safe == false)
        {
            this._previousOwner.nationAttack += this.OnNationAttack;
        }
    }

    public bool IsOwnedNonCoreCity(City city)
    {
        return city.rightfulOwner == owner && !city.isCore() && !city.tile.isTheCapital();
    }

    public List<Texture2D> dependentTexture = new List<Texture2D>();
    public Color myColor;
    public float terrainValue;
    /// <summary>
    /// UpdateRevoltSafety recomputes safe only while this is set.
    /// </summary>
    public bool needsRevoltCheck;
    public Biome biome;
    public int elevationFatigue;
    public Battalion battalion;
    /// <summary>
    /// The same row-major index the constructor writes: on a grid 100 wide, cell (3, 2) gets 203.
    /// </summary>
    public int provinceId;
    /// <summary>
    /// -1 while the tile has no border graphic.
    /// </summary>
    public int borderGraphic = -1;
    /// <summary>
    /// Used only while the tile has no owner; -1 means no nation.
    /// </summary>
    int _nationId = -1;

    /// <summary>
    /// Neighbours already on the grid are linked both ways, so a grid filled in index order ends
    /// fully linked.
    /// </summary>
    public LandTile(Type type, SimpleGrid<LandTile> grid, int x, int y)
    {
        this.x = x;
        this.y = y;
        // The constructor fills the same row-major index, so each cell's provinceId is unique
        // within the grid.
        provinceId = x + y * grid.width;
        ChangeTerrain(type);

        pleft = grid.GetValue(x - 1, y);
        if (pleft != null) pleft.pright = this;
        pright = grid.GetValue(x + 1, y);
        if (pright != null) pright.pleft = this;
        pdown = grid.GetValue(x, y - 1);
        if (pdown != null) pdown.pup = this;
        pup = grid.GetValue(x, y + 1);
        if (pup != null) pup.pdown = this;
    }

    // The owner under the names other code uses.
    public Nation nation => owner;
    public Nation myNation => owner;
    public bool owned => owner != null;
    /// <summary>
    /// A tile is counted as having a nation through either a live owner or a saved id of 0 or more.
    /// </summary>
    public bool HasNation() => nationId >= 0;

    /// <summary>
    /// The owner's id; a tile rebuilt from saved data (GameData.tileMap) keeps the saved id.
    /// </summary>
    public int nationId { get => owner != null ? owner.id : _nationId; set => _nationId = value; }

    public Vector2Int pos => position;

    /// <summary>
    /// The tile stands for its own transform: its position is its cell, which is its world
    /// position on the map (cells of one unit from the origin).
    /// </summary>
    public LandTile transform => this;

    public Battalion myArmy => battalion;

    /// <summary>
    /// Reads the raw _type, so desert and crossing count as land and only water and NULL do not.
    /// </summary>
    public bool IsLand()
    {
        return _type != Type.Water && _type != Type.NULL;
    }

    public bool IsOwnable()
    {
        return isOwnable;
    }

    /// <summary>
    /// Desert is the wasteland: no city can be founded on it.
    /// </summary>
    public bool HasWasteland()
    {
        return _type == Type.Desert;
    }

    /// <summary>
    /// Replaces the city reference without touching any nation's city list; the new city has no
    /// owner yet.
    /// </summary>
    public void AddCity()
    {
        city = new City();
        city.tile = this;
    }

    /// <summary>
    /// A terrain stroke: the new type with its colour and shade, redrawn on the map.
    /// </summary>
    public void ChangeType(Type terrain)
    {
        ChangeTerrain(terrain);
        Map.Instance.AddToUpdateTiles(this);
    }

    /// <summary>
    /// SetType runs first so ownability matches the terrain before the derived flag, cost and
    /// colour are set.
    /// </summary>
    void ChangeTerrain(Type terrain)
    {
        SetType(terrain);
        isLand = IsLand();
        terrainValue = CostValue(terrain);
        myColor = TerrainColor(terrain);
    }

    /// <summary>
    /// Water, NULL and any unnamed value all take the water colour.
    /// </summary>
    static Color TerrainColor(Type terrain)
    {
        switch (terrain)
        {
            case Type.Land: return Constants.LAND_COLOR;
            case Type.Crossing: return Constants.CROSSING_COLOR;
            case Type.Desert: return Constants.DESERT_COLOR;
            case Type.Hill: return Constants.HILL_COLOR;
            case Type.Mountain: return Constants.MOUNTAIN_COLOR;
            default: return Constants.WATER_COLOR;
        }
    }

    /// <summary>
    /// The grey level the terrain shows (white times this): water 0, so it counts as no land.
    /// </summary>
    public static float CostValue(Type terrain)
    {
        switch (terrain)
        {
            case Type.Land: return 1f;
            case Type.Desert: return 0.85f;
            case Type.Hill: return 0.7f;
            case Type.Crossing: return 0.55f;
            case Type.Mountain: return 0.4f;
            default: return 0f;
        }
    }

    /// <summary>
    /// No range check: -1 gives NULL, and a value outside the enum gives an unnamed Type that reads
    /// as water in the colour and cost lookups.
    /// </summary>
    public static Type TypeFromValue(int value)
    {
        return (Type)value;
    }

    /// <summary>
    /// The nations owning this tile and its four neighbours, most tiles first.
    /// </summary>
    public List<Nation> GetTopPlayersRanked()
    {
        // For example, if this tile and its right neighbour belong to A and the left one to B, the
        // result is [A, B]. List.Sort is not stable, so nations with equal counts can come in
        // either order.
        Dictionary<Nation, int> counts = new Dictionary<Nation, int>();
        foreach (LandTile tile in new[] { this, pright, pleft, pup, pdown })
        {
            if (tile == null || tile.owner == null) continue;
            counts.TryGetValue(tile.owner, out int count);
            counts[tile.owner] = count + 1;
        }
        List<Nation> ranked = new List<Nation>(counts.Keys);
        ranked.Sort((a, b) => counts[b].CompareTo(counts[a]));
        return ranked;
    }

    /// <summary>
    /// Breaks the capital's link to the city, if it has that one; a null capital has none.
    /// </summary>
    public static void unlinkCapital(LandTile capital, City city)
    {
        // Only the link from this capital to this exact city is cleared; any other city on the
        // capital stays.
        if (capital != null && capital.city == city)
        {
            capital.city = null;
        }
    }
}
