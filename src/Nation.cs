/*
 * NationBase is the serializable record of a nation that GameData saves and deep-copies. Nation
 * adds live state on top of it: tiles, cities, capital tile, alliance, wars, truces and the
 * nationAttack event that tiles subscribe to. Nation.all is the shared list of nations in play,
 * and several static properties are views of it. A nation is built from a NationBase, from
 * scenario images, or filled in by ApplySaveData, which reads MapManager's save data, claims its
 * tiles with LandTile.SetupTile and picks its capital. Alliance, war and truce queries read these
 * lists against the game clock.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class NationBase
{
    public int id;
    public string name;
    public bool destroyed;
    /// <summary>
    /// Capital cell; ApplySaveData uses it to index the saved owner list.
    /// </summary>
    public Vector2Int pos;

    public int gold;
    public Color color;
    public float startYear;
    public float endYear;
    public int killerId;
    public int originId;
    /// <summary>
    /// Ids of nations that revolted from this one; ApplyRevoltIDs gives each of them this nation as
    /// its origin.
    /// </summary>
    public List<int> revoltIds;
    public List<int> killedIds;
    /// <summary>
    /// GetCEString shows stress rather than this value, and ModifyCE changes stress.
    /// </summary>
    public int combatEfficiency;
    public int _area;
    public int landValue;
    public int maxArea;
    public float revoltPercent;
    public bool aiDisabled;
    public int stress;
    public int totalWars;
    /// <summary>
    /// GameData's upgrade for older versions replaces this list with one life built from startYear,
    /// endYear, originId and killerId.
    /// </summary>
    public List<Life> lives;
    /// <summary>
    /// Id of this nation's master; puppetMaster also requires that master to list this nation in
    /// its puppetIds.
    /// </summary>
    public int liegeId;
    public List<int> puppetIds;
    public int puppetIntegration;
    public int area { get => _area; set => _area = value; }
    // A nation read from scenario images: its stored form and its tiles (not saved).
    [NonSerialized] public WavemapData.NationInformation serializable;
    /// <summary>
    /// Not saved: tiles are rebuilt when a map loads, for example by ApplySaveData through
    /// SetupTile.
    /// </summary>
    [NonSerialized] public List<LandTile> tiles;

    /// <summary>
    /// The lists are copied, not shared, so every list field must be non-null. The unsaved tiles
    /// and serializable fields are left empty in the copy.
    /// </summary>
    public NationBase DeepCopy()
    {
        return new NationBase()
        {
            id = this.id,
            name = this.name,
            destroyed = this.destroyed,
            pos = this.pos,
            gold = this.gold,
            color = this.color,
            startYear = this.startYear,
            endYear = this.endYear,
            killerId = this.killerId,
            originId = this.originId,
            revoltIds = new List<int>(this.revoltIds),
            killedIds = new List<int>(this.killedIds),
            combatEfficiency = this.combatEfficiency,
            _area = this._area,
            landValue = this.landValue,
            maxArea = this.maxArea,
            revoltPercent = this.revoltPercent,
            aiDisabled = this.aiDisabled,
            stress = this.stress,
            totalWars = this.totalWars,
            lives = this.lives.ConvertAll(life => life.DeepCopy()),
            liegeId = this.liegeId,
            puppetIds = new List<int>(this.puppetIds),
            puppetIntegration = this.puppetIntegration
        };
    }
}

public partial class Nation : NationBase
{
    Action _nationMove;
    public event Action nationMove { add { _nationMove = (Action)Delegate.Combine(_nationMove, value); } remove { _nationMove = (Action)Delegate.Remove(_nationMove, value); } }
    public void NationMove()
    {
        if (_nationMove != null)
        {
            _nationMove();
        }
    }

    /// <summary>
    /// Tiles attach OnNationAttack here through LandTile.UpdateCallbacks and SetupInitialDelegates.
    /// </summary>
    Action _nationAttack;
    public event Action nationAttack { add { _nationAttack = (Action)Delegate.Combine(_nationAttack, value); } remove { _nationAttack = (Action)Delegate.Remove(_nationAttack, value); } }
    /// <summary>
    /// A delegate's invocation list cannot change, so tiles that unsubscribe during this call are
    /// still reached in this call.
    /// </summary>
    public void NationAttack()
    {
        if (_nationAttack != null)
        {
            _nationAttack();
        }
    }

    /// <summary>
    /// The capital is a tile, and its city may be null (ToString and HasNationalCore check for
    /// that).
    /// </summary>
    public LandTile capital;
    public Alliance alliance;
    public List<War> wars;
    public List<City> cities;
    public List<Nation> neighbours;
    public List<Truce> truces;
    public float goldf;
    public float integrationTimerMax;
    public float integrationTimer;

    // === The one list of nations in play; the other names are views of it ===
    public static List<Nation> all = new List<Nation>();
    /// <summary>
    /// These aliases read and replace the same static field, so assigning loadedNations or
    /// allNations replaces all.
    /// </summary>
    public static List<Nation> loadAll => all;
    public static List<Nation> loadedNations { get => all; set => all = value; }
    public static List<Nation> allNations { get => all; set => all = value; }

    /// <summary>
    /// Name given to a dynamic player nation whose name has no localized text.
    /// </summary>
    public static string dynamicPlayerFallbackName = "Player";

    public int might;
    public int tokenCollector;
    public bool allianceIsPrimary;
    public int luck;
    public int revoltChanceModifier;
    public float seizeProgress;
    public bool leftGame;
    public bool _isDynamic;
    public int maxCities;
    public City selectedCity;
    /// <summary>
    /// Filled by City.TurnIntoCore and emptied of a revolting city by Rebel_NewCapital.
    /// </summary>
    public List<City> _cores = new List<City>();
    public HistoryChart historyChart = new HistoryChart();
    public string countryPath;
    public bool condensed;
    public event Action onColorChangeE;

    /// <summary>
    /// Raised with the newly selected nation whenever the selection changes (SelectedNation).
    /// </summary>
    public event Action<Nation> onSelectedE { add { SelectedNation.SelectedNationChanged += value; } remove { SelectedNation.SelectedNationChanged -= value; } }

    // === Other names of the same values ===
    public List<LandTile> _cells => tiles;
    public List<City> _cities => cities;
    public string _name { get => name; set => name = value; }
    public float _gold => goldf;
    public Color _displayColor { get => color; set => color = value; }
    public bool _isDestroyed => destroyed;
    public bool isEliminated => destroyed;
    public bool allianceOwner => allianceIsPrimary;
    public float creationTime => startYear;
    public float revoltChanceBase => revoltPercent;

    /// <summary>
    /// The largest area reached so far (maxArea, raised to the current area when read).
    /// </summary>
    public int _maxArea => maxArea = Mathf.Max(maxArea, tiles.Count);

    /// <summary>
    /// The most cities held so far (maxCities, raised to the current count when read).
    /// </summary>
    public int _maxCities => maxCities = Mathf.Max(maxCities, cities.Count);

    /// <summary>
    /// Sets only the gold and integration timers; cities, wars and the other live lists stay null
    /// until assigned.
    /// </summary>
    public Nation()
    {
        goldf = 0;
        integrationTimerMax = 15f;
        integrationTimer = 0f;
    }

    /// <summary>
    /// A nation read from scenario images: the stored form gives its name; all its lists start
    /// empty except the given tiles.
    /// </summary>
    public Nation(WavemapData.NationInformation serializable, List<LandTile> tiles, int id) : this()
    {
        // The nation uses the given tile list as its own; the list is not copied.
        this.serializable = serializable;
        this.tiles = tiles;
        this.id = id;
        name = serializable.nationName;
        cities = new List<City>();
        wars = new List<War>();
        truces = new List<Truce>();
        neighbours = new List<Nation>();
        revoltIds = new List<int>();
        killedIds = new List<int>();
        lives = new List<Life>();
        puppetIds = new List<int>();
    }

    /// <summary>
    /// The list fields are assigned, not copied, so this nation and b share them. this() is not
    /// called, so integrationTimerMax stays 0 and the live lists stay null.
    /// </summary>
    public Nation(NationBase b)
    {
        id = b.id;
        name = b.name;
        destroyed = b.destroyed;
        pos = b.pos;
        gold = b.gold;
        color = b.color;
        startYear = b.startYear;
        endYear = b.endYear;
        killerId = b.killerId;
        originId = b.originId;
        revoltIds = b.revoltIds;
        killedIds = b.killedIds;
        combatEfficiency = b.combatEfficiency;
        _area = b._area;
        landValue = b.landValue;
        maxArea = b.maxArea;
        revoltPercent = b.revoltPercent;
        aiDisabled = b.aiDisabled;
        stress = b.stress;
        totalWars = b.totalWars;
        lives = b.lives;
        liegeId = b.liegeId;
        puppetIds = b.puppetIds;
        puppetIntegration = b.puppetIntegration;
    }

    public float GetAge()
    {
        // Age in game days (the game clock) since the start year, or 0 when no map is loaded.
        return MapManager.Instance != null ? TimeMachine.time - startYear : 0;
    }

    public string GetGoldText()
    {
        // goldf is rounded to a whole number before formatting.
        return MapSim.FormatNumber(Mathf.RoundToInt(goldf), false) + " <sprite name=\"gold_2\">";
    }
    public string GetGoldShort()
    {
        return MapSim.FormatNumber(Mathf.RoundToInt(goldf), false);
    }

    public Color GetTextColor()
    {
        // Dark text goes on light colours: for example, a colour of (0.5, 0.5, 0.1) sums to 1.1,
        // above 1.08313, so the text is black.
        return (color.r + color.g + color.b > 1.08313f) ? Color.black : Color.white;
    }

    /// <summary>
    /// Each city's rightful owner and that owner's capital must be non-null, because City.isCore
    /// reads rightfulOwner.capital.city.
    /// </summary>
    public int GetCoreCount()
    {
        int count = 0;
        for (int i = 0; i < this.cities.Count; i++)
        {
            if (this.cities[i].isCore())
            {
                count++;
            }
        }
        return count;
    }
    public int GetCityCount()
    {
        return this.cities.Count;
    }
    public string GetCEString()
    {
        return stress + "/100";
    }

    /// <summary>
    /// Requires capital, alliance, MapManager's playerInstance and revoltIds to be non-null, and
    /// each listed revolt nation to have at least one life. Of the fields, only might is changed,
    /// by mightGain.
    /// </summary>
    public void RandomizeCE()
    {
        int num = 90;
        double num2 = cities.Count;
        double num3 = 0.0;
        // The amount held back grows with the city count: 500 or more cities gives 19, 100 or more
        // gives 15, 50 or more gives 11, 10 or more gives 1, and fewer gives 0.
        if (num2 >= 500.0)
        {
            num3 = 19.0;
        }
        else if (num2 >= 100.0)
        {
            num3 = 15.0;
        }
        else if (num2 >= 50.0)
        {
            num3 = 11.0;
        }
        else if (num2 >= 10.0)
        {
            num3 = 1.0;
        }
        int num4 = GameView.getRandom().Next(0, 100);
        // For example, 20 cities hold back 1, so num5 is 19.
        int num5 = Mathf.Clamp(Mathf.RoundToInt((float)num2 - (float)num3), 0, (int)num2);
        // With 20 cities, 90 * 19 + 10 * 1 = 1720, which clamps to 100; with no cities it is 0.
        int num6 = Mathf.Clamp(num * num5 + (100 - num) * ((int)num2 - num5), 0, 100);
        // Half of num6 less half of stress: num6 100 and stress 40 give 50 - 20 = 30.
        int num7 = Mathf.Clamp(Mathf.RoundToInt(num6 * 0.5f) - Mathf.RoundToInt(stress * 0.5f), 0, 100);
        int num8 = 60 - GameView.getCoreCostScale();
        int num9 = GameView.getRandom().Next(0, 100);
        int num10 = Mathf.Clamp(Mathf.RoundToInt((cities.Count - num6) * 0.5f) * num8, 0, 1000);
        int num11 = 100 - GameView.getCoreCostScale();
        int num12 = GameView.getRandom().Next(0, 100);
        int num13 = Mathf.Clamp(Mathf.RoundToInt(cities.Count * 0.5f) * num8, 0, 1000);
        int mightGain = 0;
        // The integer cast truncates. With a safe capital, 150 cities give 1 and 250 give 2.
        // Without one, fewer than 200 cities give 0. A safe capital with exactly three cities
        // gives 1.
        if (cities.Count > 5 && capital.safe) mightGain = (int)(cities.Count * 0.010f);
        else if (cities.Count > 3) mightGain = (int)(cities.Count * 0.005f);
        else if (cities.Count > 2 && capital.safe) mightGain++;
        might += mightGain;
        // Three points per revolted nation, plus a weighted term added below.
        int num15 = revoltIds.Count * 3;
        float revoltWeight = 0f;
        foreach (int revoltId in revoltIds)
        {
            Nation revoltNation = GameView.GetClock().getNationByID(revoltId);
            if (revoltNation != null)
            {
                int mightGap = revoltNation.might - might;
                // A revolt nation that is mightier weighs more: a gap of 10000 or more gives 8,
                // 5000 or more gives 4, 1000 or more gives 2, and 0 or more gives 1. A weaker one
                // weighs -15 at a gap of -10000 or less, -4 at -1000 or less, and -1 otherwise.
                float weight = mightGap >= 10000 ? 8f : (mightGap >= 5000 ? 4f : (mightGap >= 1000 ? 2f : (mightGap >= 0 ? 1f : ((mightGap <= -10000) ? (-15f) : ((mightGap <= -1000) ? (-4f) : ((mightGap > -1000) ? (-1f) : 1f))))));
                // Scaled by the age of the revolt nation's latest life divided by 8.
                revoltWeight += weight * revoltNation.lives[revoltNation.lives.Count - 1].GetAge() / 8;
            }
        }
        int num19 = 0;
        int num20 = 0;
        int num21 = 0;
        int num22 = 0;
        int num23 = Mathf.RoundToInt(revoltWeight * 3);
        num15 += num23 * (500 - (stress + GameView.getCityRevoltScale()));
        foreach (NationRevoltPair nationRevoltPair in GameView.GetClock().wasLastRevolted)
        {
            if (nationRevoltPair.a == this)
            {
                num19++;
                // Each pair naming this nation counts once, or twice when num15 / 3 (integer
                // division) is under 1100.
                if (num15 / 3 < 1100)
                {
                    num19++;
                }
            }
        }
        int num25;
        // This draw happens only while the nation owns its own capital tile.
        if (this == capital.owner)
        {
            int num24 = GameView.getRandom().Next(0, 200);
            if (num21 <= 0 && num20 <= 0 && num24 < 36)
            {
                num20 = GameView.getRandom().Next(3, 500);
            }
            num25 = GameView.getRandom().Next(0, 60);
            if (num25 < cities.Count)
            {
                num21 = (num25 * 5 + 1) * 5;
            }
        }
        int num26 = num6 + num7 + num9 + num10 + num12 + num13 + mightGain;
        num22 += num19 * num12;
        if ((allianceWithPuppetCount() + this.alliance.GetPuppetCount()) / (float)this.alliance.GetPuppetCount() >= 0.8f)
        {
            num22 = num22 / 2;
        }
        else
        {
            num26 += allianceWithPuppetCount() * num12;
        }
        // This term applies only to nations other than the player.
        if (MapManager.Instance.playerInstance.id != id)
        {
            num22 += (2 + (plCombat() * 4 < MapManager.Instance.playerInstance.combatEfficiency ? 1 : 0) + (paCombat() * 4 < MapManager.Instance.playerInstance.combatEfficiency ? 1 : 0) + 
                (Mathf.Clamp(MapManager.Instance.playerInstance.combatEfficiency - plCombat() * 4, 0, 30) * 5) + (Mathf.Clamp(MapManager.Instance.playerInstance.combatEfficiency * 4 - plCombat(), 0, 300) * 5)) * num12;
            
        }
        num26 += num11 * (revoltIds.Count - originLivesCount()) + num11 * num19 - num11 * stress;
        if (num22 + num26 < 1)
        {
            num26 = 1;
        }
        int num27 = mightRequiredToDefend();

        num3 = num22;
        num2 = num22 + num2;

        float num28 = (float)(num4 + num3);
        float num29 = (float)(num20 + num2 + num6 + num7 + num9 + num10 + num12 + num13 + num11 * (revoltIds.Count - originLivesCount()) + num11 * num19 - num11 * stress + num15 + mightGain);
        if (num29 < 1f) num29 = 1f;
        if (num26 < 10 ) num26 = 10;
        // The absolute value keeps the result from going negative before the adjustments below.
        num = (int)Mathf.Abs(num28 / num29 * 100f * num26);

        if (alliance.GetPuppetCount() >= 1 && originId != MapManager.Instance.playerInstance.id && plMight() >= 75000f)
        {
            num -= 50000;
        }

        if ((num4 + num3) / (float)revoltIds.Count <= plMight())
        {
            num -= num11 * revoltIds.Count;
        }
        if (num4 + num3 > plMight() && (GetAge() / 4f < 5f || alliance.GetPuppetCount() >= 1))
        {
            num += num9 * 15;
            if (num4 + num3 >= plMight() * 1.2f)
            {
                num += num9 * 15;
            }

            if (alliance.GetPuppetCount() >= 1 && cities.Count >= MapManager.Instance.playerInstance.cities.Count)
            {
                num += num9 * 30;
            }
        }
        else if (num <= 3)
        {
            if (num4 + num3 <= plMight())
            {
                num += num7 * 15;
                if (num4 + num3 <= plMight() * 0.727f)
                {
                    num += num7 * 15;
                }
            }
            else
            {
                num += num7 * 15;
            }
        }
        if (capital.city == null)
        {
            num += num10 * 5;
        }

        if (might > 500 && revoltIds.Count <= 0 && killedIds.Count <= 0)
        {
            num += num6 * 45;
        }
        if (plMight() * 2f < might)
        {
            num += num10 * 20;
        }
        else if (plMight() < might)
        {
            num += 1000;
        }
    }

    /// <summary>
    /// The sum is clamped to 0 to 100; for example, stress 95 plus 10 gives 100.
    /// </summary>
    public void ModifyCE(int amount)
    {
        stress = Mathf.Clamp(stress + amount, 0, 100);
    }

    public override string ToString()
    {
        if (capital != null && capital.city != null)
            return capital.city.name;

        return name;
    }

    // === Accessible Methods ===
    public float GetLandValueGoldModifier()
    {
        // The base multiplier is reduced only for ids above 0, while the player index is above 0
        // and the player's combat efficiency is under 8.
        float result = 1.214223f;

        if (id > 0)
        {
            if(GameView.GetClock().getPlayerIndex() > 0)
            {
                // For example, a player combat efficiency of 5 gives 1.214223 * 0.9, about 1.093;
                // below 2 the factor is 0.3 instead.
                if(MapManager.Instance.playerInstance.combatEfficiency < 8) result *= MapManager.Instance.playerInstance.combatEfficiency >= 2 ? 0.90f : 0.30f;
            }
        }
        return result;
    }

    /// <summary>
    /// At peace the multiplier is 1. At war it multiplies the combat-efficiency factor, 1.15 per
    /// killed nation, 1 - stress/100, and 1.067 per puppet in the alliance. For example, a factor
    /// of 1 with two kills and stress 20 gives 1.3225 * 0.8 = 1.058.
    /// </summary>
    public float GetWarGoldModifier()
    {
        if (isAtWar() == false)
            return 1;

        float result = 1;

        result *= NationMenu.getCombatEfficiencyIncomeModifier(combatEfficiency, isAtWar());

        for (int i = 0; i < killedIds.Count; i++)
        {
            result *= 1.15f;
        }

        result *= 1 - (stress / 100f);

        if (alliance != null)
        {
            if (alliance.GetPuppetCount() > 0)
            {
                for (int i = 0; i < alliance.GetPuppetCount(); i++)
                {
                    result *= 1.067f;
                }
            }
        }

        return result;
    }

    public bool CanSeekAlliance()
    {
        return HasDoubleTruce() == false;
    }

    /// <summary>
    /// Nations younger than 5 game days can only be allied manually, and id 0 never allies.
    /// </summary>
    public bool CanGetAlliedTo(Nation b, bool manualAlly=false)
    {
        if (this == b) return false;
        if (this.isAtWar() || b.isAtWar()) return false;
        if (this.IsAlliedTo(b)) return false;
        if ((this.GetAge() < 5f || b.GetAge() < 5f) && manualAlly == false) return false;
        if (this.HasDoubleTruce() || b.HasDoubleTruce()) return false;
        if (b.id == 0 || this.id == 0) return false;

        return true;
    }

    /// <summary>
    /// Only this nation's own alliance list is checked, so a nation with no alliance is allied to
    /// no one.
    /// </summary>
    public bool IsAlliedTo(Nation b)
    {
        if (alliance == null) return false;
        if (alliance.nations.Contains(b) == false) return false;

        return true;
    }

    public bool IsAlliedAndInWarWith(Nation b)
    {
        return this.IsAlliedTo(b) && this.isAtWar();
    }

    public bool isPuppetOrMasterTo(Nation b)
    {
        return this.liegeId == b.id || b.liegeId == this.id;
    }


    public bool isAtWar()
    {
        return wars != null && wars.Count > 0;
    }

    /// <summary>
    /// Every war in this nation's list must put the pair on opposite sides. If this has the lower
    /// id, it must attack and b defend; otherwise this must defend and b attack. For example, with
    /// ids 3 and 7 in two wars where 3 attacks 7 in both, the result is true, but one extra war of
    /// this nation without b makes it false.
    /// </summary>
    public bool IsWarEnemyOf(Nation b)
    {
        if (this == b) return false;

        if (isAtWar() == false || b.isAtWar() == false) return false;

        int num_side_count = 0;
        for (int w = 0; w < wars.Count; w++)
        {
            if (this.id < b.id)
            {
                if (wars[w].attackers.Contains(this.id))
                {
                    if (wars[w].defenders.Contains(b.id))
                    {
                        num_side_count++;
                    }
                }
            }
            else
            {
                if (wars[w].defenders.Contains(this.id))
                {
                    if (wars[w].attackers.Contains(b.id))
                    {
                        num_side_count++;
                    }
                }
            }
        }

        // Return whether nation A and B are always on opposite sides of every single war 
        // (if they are on the same side in at least one war, they are not in a war with each other)
        return (num_side_count == wars.Count);
    }

    /// <summary>
    /// A nation not listed as attacker is treated as defender. Enemy ids appear once each, even
    /// when shared by several wars.
    /// </summary>
    public List<int> GetWarEnemies()
    {
        if (this.isAtWar() == false) return new List<int>();

        List<int> enemies = new List<int>();

        foreach (var war in this.wars)
        {
            if(war.attackers.Contains(this.id))
            {
                foreach (var def in war.defenders)
                {
                    if (enemies.Contains(def) == false)
                    {
                        enemies.Add(def);
                    }
                }
            }
            else
            {
                foreach (var att in war.attackers)
                {
                    if (enemies.Contains(att) == false)
                    {
                        enemies.Add(att);
                    }
                }
            }
        }
        return enemies;
    }

    /// <summary>
    /// Truces that have expired are ignored, and the pair can be listed in either order. Only the
    /// first running truce that matches is returned.
    /// </summary>
    public bool HasTruceWith(Nation b, out Truce truce)
    {
        truce = null;

        if (this.truces == null || this.truces.Count == 0) return false;

        var index = this.truces.FindIndex((t) => t.endYear > GameView.GetClock().GetTime() && (t.nationA == this.id && t.nationB == b.id || t.nationB == this.id && t.nationA == b.id));

        if (index >= 0)
        {
            truce = this.truces[index];
        }
        return (index >= 0);
    }

    public Color GetNationColor()
    {
        return color;
    }

    public LandTile Capital()
    {
        return capital;
    }

    public int CountLand()
    {
        return tiles.Count;
    }

    /// <summary>
    /// The largest area the nation has reached.
    /// </summary>
    public int MaxPossibleSize()
    {
        return _maxArea;
    }

    /// <summary>
    /// The nation that killed this one, while it is destroyed.
    /// </summary>
    public Nation killer => destroyed ? all.Find(n => n.id == killerId) : null;

    /// <summary>
    /// A nation holding no city wanders.
    /// </summary>
    public bool isNomad => cities.Count == 0;

    /// <summary>
    /// The master of this puppet: the nation with id liegeId that lists this one among its puppets.
    /// </summary>
    public Nation puppetMaster => all.Find(n => n.id == liegeId && n.puppetIds.Contains(id));

    /// <summary>
    /// The opinions this nation holds of others: its row of OpinionManager.opinions (empty while it
    /// has none).
    /// </summary>
    public Dictionary<Nation, float> opinionatedNations => OpinionManager.opinions.TryGetValue(this, out Dictionary<Nation, float> row) ? row : new Dictionary<Nation, float>();

    /// <summary>
    /// The nations that revolted from this one (revoltIds).
    /// </summary>
    public List<Nation> rebelNations => all.FindAll(n => revoltIds.Contains(n.id));

    /// <summary>
    /// Rebel nations that hold cities, so their rebellion is still going on.
    /// </summary>
    public List<Nation> rebellions => rebelNations.FindAll(n => n.cities.Count > 0);

    /// <summary>
    /// Gold gained per step: land value with the land and war modifiers.
    /// </summary>
    public float ECONOMY_GoldGain => landValue * GetLandValueGoldModifier() * GetWarGoldModifier();

    public bool IsEnemyOf(Nation b)
    {
        return IsWarEnemyOf(b);
    }

    /// <summary>
    /// Two or more truces still running.
    /// </summary>
    public bool HasDoubleTruce()
    {
        return truces != null && truces.FindAll(t => t.endYear > GameView.GetClock().GetTime()).Count >= 2;
    }

    /// <summary>
    /// The capital's city is one of the nation's cores.
    /// </summary>
    public bool HasNationalCore()
    {
        return capital != null && capital.city != null && _cores.Contains(capital.city);
    }

    /// <summary>
    /// Leaves an existing capital untouched; otherwise the tile at the position becomes the capital
    /// and pos follows.
    /// </summary>
    public void setCapitalIfNull(Vector2Int position)
    {
        if (capital != null)
            return;

        capital = MapManager.Instance.GetTileAt(position.x, position.y);
        pos = position;
    }

    /// <summary>
    /// Moves the capital to the tile at the world position (tile x, y sit at world x, y).
    /// </summary>
    public void CapitalSwitch(Vector3 position)
    {
        // The world position is rounded to the nearest cell. GetTileAt must find a tile, since its
        // position is read next.
        capital = MapManager.Instance.GetTileAt(Mathf.RoundToInt(position.x), Mathf.RoundToInt(position.y));
        pos = capital.position;
    }

    /// <summary>
    /// The city revolts to the rebel nation and becomes its capital (LandTile.RevoltOnTile); this
    /// nation loses the tile and city and is noted as last revolted against.
    /// </summary>
    public void Rebel_NewCapital(City city, Nation rebel)
    {
        // The rebel's capital is set before RevoltOnTile because that method reads
        // revolt.capital.city.
        LandTile tile = city.tile;
        rebel.capital = tile;
        rebel.pos = tile.position;
        rebel.destroyed = false;

        tile.RevoltOnTile(rebel);
        city.owner = rebel;
        // RevoltOnTile moves only the rebel's own lists, so this nation drops the tile, city and
        // core here.
        tiles.Remove(tile);
        cities.Remove(city);
        _cores.Remove(city);

        // RandomizeCE counts these entries for this nation.
        GameView.GetClock().wasLastRevolted.Add(new NationRevoltPair { a = this });
    }

    /// <summary>
    /// Redraws every tile of the nation on the map.
    /// </summary>
    public void RecreateTerritory()
    {
        foreach (LandTile tile in tiles)
        {
            MapManager.Instance.UpdateTerrorMapGridCell(tile);
        }
    }

    /// <summary>
    /// The nation's alliance is dissolved: it leaves the alliance list and the nation is alone.
    /// </summary>
    public void Alliance_Disband()
    {
        // Only this nation's alliance reference is cleared; other members keep theirs.
        AllianceManager.Instance.alliances.Remove(alliance);
        alliance = null;
        allianceIsPrimary = false;
    }

    /// <summary>
    /// A name written with key names, with its tags' info (DataCollection); the code shows no tag
    /// to replace, so the text is handed back as it is.
    /// </summary>
    public static string GetExtraInfoFromString(string text)
    {
        return text;
    }

    /// <summary>
    /// Members of this nation's alliance that have puppets.
    /// </summary>
    int allianceWithPuppetCount()
    {
        return alliance.nations.FindAll(n => n.puppetIds.Count > 0).Count;
    }

    /// <summary>
    /// Lives of this nation that began from its origin nation.
    /// </summary>
    int originLivesCount()
    {
        return lives.FindAll(l => l.o == originId).Count;
    }

    /// <summary>
    /// Might of all current war enemies together.
    /// </summary>
    int mightRequiredToDefend()
    {
        int total = 0;
        foreach (int enemyId in GetWarEnemies())
        {
            Nation enemy = GameView.GetClock().getNationByID(enemyId);
            if (enemy != null)
                total += enemy.might;
        }
        return total;
    }

    /// <summary>
    /// The player's might.
    /// </summary>
    float plMight()
    {
        return MapManager.Instance.playerInstance.might;
    }

    /// <summary>
    /// The player's combat efficiency.
    /// </summary>
    int plCombat()
    {
        return MapManager.Instance.playerInstance.combatEfficiency;
    }

    /// <summary>
    /// Combat efficiency of the player's alliance, all members together (the player alone without
    /// one).
    /// </summary>
    int paCombat()
    {
        Nation player = MapManager.Instance.playerInstance;
        if (player.alliance == null)
            return player.combatEfficiency;

        int total = 0;
        foreach (Nation n in player.alliance.nations)
        {
            total += n.combatEfficiency;
        }
        return total;
    }

    /// <summary>
    /// Each nation that revolted from this one gets this one as its origin.
    /// </summary>
    void ApplyRevoltIDs()
    {
        foreach (int revoltId in revoltIds)
        {
            Nation revolt = GameView.GetClock().getNationByID(revoltId);
            if (revolt != null)
                revolt.originId = id;
        }
    }

    /// <summary>
    /// Copies the matching saved entry's fields, sharing its lists. name, pos and destroyed are not
    /// copied. The capital is set only when the saved owner at the saved pos has this id; otherwise
    /// it stays null and a warning is logged.
    /// </summary>
    public void ApplySaveData()
    {
        foreach (NationBase nationData in MapManager.Instance.currentSaveData.nations)
        {
            if (nationData.id == id)
            {
                gold = nationData.gold;
                goldf = nationData.gold;
                color = nationData.color;
                startYear = nationData.startYear;
                endYear = nationData.endYear;
                killerId = nationData.killerId;
                originId = nationData.originId;
                revoltIds = nationData.revoltIds;
                killedIds = nationData.killedIds;
                combatEfficiency = nationData.combatEfficiency;
                _area = nationData._area;
                landValue = nationData.landValue;
                maxArea = nationData.maxArea;
                revoltPercent = nationData.revoltPercent;
                aiDisabled = nationData.aiDisabled;
                stress = nationData.stress;
                totalWars = nationData.totalWars;
                lives = nationData.lives;
                liegeId = nationData.liegeId;
                puppetIds = nationData.puppetIds;
                puppetIntegration = nationData.puppetIntegration;

                // The saved owner list is row-major: with width 100, pos (3, 2) reads index 203.
                capital = MapManager.Instance.currentSaveData.owner[nationData.pos.x + nationData.pos.y * MapManager.Instance.width] == nationData.id
                    ? MapManager.Instance.GetTileAt(nationData.pos.x, nationData.pos.y)
                    : null;

                if (capital == null)
                {
                    Debug.LogWarning("Couldn't find capital of nation:" + nationData.id + ":" + nationData.name);
                }

                // Search new data for the tiles belonging to this nation
                for (int x = 0; x < MapManager.Instance.width; x++)
                {
                    for (int y = 0; y < MapManager.Instance.height; y++)
                    {
                        if (MapManager.Instance.currentSaveData.owner[x + y * MapManager.Instance.width] == nationData.id)
                        {
                            LandTile realTile = MapManager.Instance.GetTileAt(x, y);
                            // Tiles that already have an owner are left alone, so only unclaimed
                            // cells saved under this id are claimed.
                            if (realTile.owner == null)
                            {
                                realTile.SetupTile(this);
                            }
                        }
                    }
                }

                // RandomizeCE needs a capital, so it runs only when one was found.
                if (capital != null) RandomizeCE();
                break;
            }
        }

        // Runs whether or not a saved entry matched.
        ApplyRevoltIDs();
    }
}
