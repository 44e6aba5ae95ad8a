/*
 * Serializable alliance record holding member nation ids. Its helpers look members up in
 * Nation.loadAll to total their cities, pick a display colour or disband them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

[Serializable]
public class Alliance
{
    public string name;
    public List<int> ids;
    public int stress = 0;
    public bool ne; //"Named/Custom Entity" - true if this alliance was created independently of its nations (they can be created on their own), which means that it's not deleted with the nations
    [NonSerialized] List<UnlinkedCorePair> unlinked = new List<UnlinkedCorePair>();

    /// <summary>
    /// The member nations in play (Nation.loadAll by ids).
    /// </summary>
    [JsonIgnore] public List<Nation> nations => Nation.loadAll.FindAll(n => ids.Contains(n.id));
    [JsonIgnore] public List<Nation> _nations => nations;
    [JsonIgnore] public List<Nation> members => nations;
    [JsonIgnore] public string _name => name;
    [JsonIgnore] public string allianceName => name;

    /// <summary>
    /// All tiles of all members.
    /// </summary>
    [JsonIgnore] public List<LandTile> _cells => nations.SelectMany(n => n.tiles).ToList();

    /// <summary>
    /// A member's capital and a city whose core link to it was cut when the capital moved.
    /// </summary>
    public class UnlinkedCorePair
    {
        public LandTile core;
        public City city;

        public UnlinkedCorePair(LandTile core, City city)
        {
            this.core = core;
            this.city = city;
        }
    }

    public void AddUnlink(UnlinkedCorePair pair)
    {
        unlinked.Add(pair);
    }

    /// <summary>
    /// Members that are puppets of another nation.
    /// </summary>
    public int GetPuppetCount()
    {
        return nations.FindAll(n => n.puppetMaster != null).Count;
    }

    public void RemoveFromAlliance(Nation nation)
    {
        if (ids.Contains(nation.id))
        {
            ids.Remove(nation.id);
        }

        // When the last member leaves, disbanding is handed to the nation whose alliance field
        // still points here.
        if (ids.Count == 0)
        {
            Nation.loadAll.Find(x => x.alliance == this).Alliance_Disband();
        }
    }

    public void Disband()
    {
        foreach(Nation n in Nation.loadAll.Where(n => ids.Contains(n.id)))
        {
            n.Alliance_Disband();
        }
    }

    public int GetArea()
    {
        return Nation.loadAll.Where( x =>ids.Contains(x.id)).Sum(x=>x.cities.Count);
    }

    public Color GetColor()
    {
        Nation primary = Nation.loadAll.Find(x => ids.Contains(x.id) && x.allianceIsPrimary);

        Color color;
        // Uses the primary member's colour, otherwise the first member found.
        if (primary != null)
            color = primary.color;
        else color = Nation.loadAll.Find(x => ids.Contains(x.id)).color;

        return color;
    }

    public Alliance DeepCopy()
    {
        // ids is copied into a new list so editing the copy leaves the original untouched.
        return new Alliance { name = this.name, ids = new List<int>(this.ids), stress = this.stress, ne = this.ne };
    }

    public Color GetTextColor()
    {
        Nation primary = Nation.loadAll.Find(x => ids.Contains(x.id) && x.allianceIsPrimary);

        Color color;
        if (primary != null)
            color = primary.color;
        else color = Nation.loadAll.Find(x => ids.Contains(x.id)).color;

        // Alpha is forced to 1 and saturation is raised 3.5 times, so 0.2 becomes 0.7.
        color.a = 1;
        float h, s, v;
        Color.RGBToHSV(color, out h, out s, out v);
        s = s * 3.5f;
        color = Color.HSVToRGB(h,s,v);
        
        return color;
    }
}
