/*
 * Keeps a ranking panel of nations or, when the alliance toggle is on, of alliances with more than
 * one nation. Once a second StatsUpdate adds any newly active entries to the rank lists.
 * RemapGraph then sorts the list for the chosen graph, brings the rows in rowContainer to the
 * list's length and refills them. Both modes share the rows: the toggles pick the graph, and the
 * Create and Update methods for the other mode return at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class StatsManager : MySingleton<StatsManager> {
    [SerializeField] public Transform rowContainer = null;
    [SerializeField] public GameObject rowPrefab = null;
    [Header("Buttons")]
    [SerializeField] public Toggle areaTgl = null;
    [SerializeField] public Toggle maxAreaTgl = null, ageTgl = null, goldTgl = null, allianceTgl = null;

    public enum GraphType { Area = 0, MaxArea = 1, Age = 2, MaxAge = 3, Gold = 4, Alliance = 5 };
    public GraphType activeGraph = GraphType.Area;
    public float updateTimer;

    public List<Nation> rankedNations = new List<Nation>();
    public List<Alliance> rankedAlliances = new List<Alliance>();

    /// <summary>
    /// With both rank lists empty at Start, creating rows removes any rows already in the
    /// container.
    /// </summary>
    public void Start() {
        areaTgl.onValueChanged.AddListener (isOn => StatsToggle (isOn, GraphType.Area));
        maxAreaTgl.onValueChanged.AddListener (isOn => StatsToggle (isOn, GraphType.MaxArea));
        ageTgl.onValueChanged.AddListener (isOn => StatsToggle (isOn, GraphType.Age));
        goldTgl.onValueChanged.AddListener (isOn => StatsToggle (isOn, GraphType.Gold));
        allianceTgl.onValueChanged.AddListener (isOn => StatsToggle (isOn, GraphType.Alliance));

        if (allianceTgl.isOn)
            CreateNewAllianceRows ();
        else
            CreateNewNationRows ();
    }

    /// <summary>
    /// Only a toggle turning on changes the graph; alliance rows get right padding 8, the others
    /// 15.
    /// </summary>
    public void StatsToggle(bool isOn, GraphType type) {
        if (isOn) {
            activeGraph = type;

            if (type != GraphType.Alliance)
                rowContainer.GetComponent<VerticalLayoutGroup> ().padding.right = 15;
            else
                rowContainer.GetComponent<VerticalLayoutGroup> ().padding.right = 8;

            RemapGraph ();
        }
    }

    public void RemapGraph() {
        switch (activeGraph) {
            case GraphType.Area:  
                // Each comparison subtracts the first from the second, giving descending order:
                // areas 30 and 10 compare as 10 - 30 = -20, so 30 comes first.
                rankedNations.Sort ((o1, o2) => o2._cells.Count - o1._cells.Count);
                break;

            case GraphType.Age:  
                rankedNations.Sort ((o1, o2) => o2._cities.Count - o1._cities.Count);
                break;

            case GraphType.MaxArea:  
                rankedNations.Sort ((o1, o2) => o2._maxArea - o1._maxArea);
                break;

            case GraphType.MaxAge:  
                rankedNations.Sort ((o1, o2) => o2._maxCities - o1._maxCities);
                break;

            case GraphType.Gold:
                // Gold is rounded up before comparing, so 2.1 and 2.9 tie at 3.
                rankedNations.Sort ((o1, o2) => Mathf.CeilToInt(o2._gold) - Mathf.CeilToInt(o1._gold));
                break;

            case GraphType.Alliance: 
                rankedAlliances.Sort ((o1, o2) => o2._cells.Count - o1._cells.Count);
                break;
        }

        // Rows are brought to the list's length first so the refill can index every child.
        if (allianceTgl.isOn) {
            CreateNewAllianceRows ();
            UpdateAllianceRows ();
        }else{
            CreateNewNationRows ();
            UpdateNationRows ();
        }
    }

    /// <summary>
    /// Looks for new nations and alliances once a second.
    /// </summary>
    public void Update() {
        // Uses scaled time, so no updates happen while timeScale is 0 with the menu open.
        updateTimer += Time.deltaTime;
        if (updateTimer >= 1f) {
            updateTimer = 0;
            StatsUpdate ();
        }
    }

    public void StatsUpdate() {
        // Nothing to add when both lists already match the active and alliance counts.
        if (rankedNations.Count == SpawnManager.Instance._active && rankedAlliances.Count == AllianceManager.Instance._alliances.Count)
            return;

        // Each missing slot takes the highest-indexed nation that is not destroyed and not yet
        // ranked; with 3 ranked and 5 active, two such nations are added.
        for (int i = rankedNations.Count; i < SpawnManager.Instance._active; i++) {
            for (int k = SpawnManager.Instance._nations.Count - 1; k >= 0; k--) {
                if (SpawnManager.Instance._nations [k]._isDestroyed)
                    continue;

                if (!rankedNations.Contains (SpawnManager.Instance._nations [k])) {
                    rankedNations.Add (SpawnManager.Instance._nations [k]);
                    break;
                }
            }
        }

        for (int i = rankedAlliances.Count; i < AllianceManager.Instance._alliances.Count; i++) {
            for (int k = AllianceManager.Instance._alliances.Count - 1; k >= 0; k--) {
                // Alliances of one nation or none are never ranked, so while any exist the counts
                // stay unequal and the graph is rebuilt every second.
                if (AllianceManager.Instance._alliances [k]._nations.Count <= 1)
                    continue;

                if (!rankedAlliances.Contains (AllianceManager.Instance._alliances [k])) {
                    rankedAlliances.Add (AllianceManager.Instance._alliances [k]);
                    break;
                }
            }
        }

        RemapGraph ();
    }

    /// <summary>
    /// Selecting a row only plays the click sound.
    /// </summary>
    public void ClickAlliance(Alliance a) {
        AudioClipHolder.Instance.UI_MouseDown.Play ();
    }

    public void ClickNation(Nation n) {
        AudioClipHolder.Instance.UI_MouseDown.Play ();
    }


    public void CreateNewNationRows() {
        if (allianceTgl.isOn)
            return;

        // A negative count skips the loop, and the while below trims rows instead.
        int toAdd = rankedNations.Count - rowContainer.childCount;
        int startingIndex = rowContainer.childCount;

        for (int i = 0; i < toAdd; i++) {
            GameObject go = Instantiate (rowPrefab, rowContainer);
            // The remainder binds first; because i stays below toAdd, which is at most the list's
            // length, this is startingIndex + i.
            Nation nation = rankedNations [startingIndex + i % rankedNations.Count];
            go.GetComponent<Button> ().onClick.AddListener (() => ClickNation (nation));

            SetNationRowData (nation, go);
        }

        // DestroyImmediate is needed here: Destroy waits until the end of the frame, so childCount
        // would not drop and the loop would not end.
        while(rowContainer.childCount > rankedNations.Count)
            DestroyImmediate(rowContainer.GetChild(0).gameObject);
    }

    public void UpdateNationRows() {
        if (allianceTgl.isOn)
            return;
        
        for (int i = 0; i < rowContainer.childCount; i++) {
            // Assumes the container has no more children than rankedNations, as
            // CreateNewNationRows leaves it.
            SetNationRowData (rankedNations [i], rowContainer.GetChild (i).gameObject);
        }
    }

    public void SetNationRowData(Nation nation, GameObject go) {
        go.GetComponent<MessageItem> ().backgroundLeft.sprite = Icons.GetNationFlag (nation);
        go.GetComponent<MessageItem> ().titleText.text = nation._name;
        go.GetComponent<MessageItem> ().titleText.color = Color.white;
        go.GetComponent<MessageItem> ().descText.fontSize = 21;  
        go.GetComponent<MessageItem> ().descText.color = Color.white;

        switch (activeGraph) {
            case GraphType.Area: 
                go.GetComponent<MessageItem> ().descText.text = "Area: ".AddColor(Color.white) + nation._cells.Count;
                break;

            case GraphType.Age: 
                go.GetComponent<MessageItem> ().descText.text = "Cities: ".AddColor (Color.white) + nation._cities.Count;
                break;

            case GraphType.MaxArea: 
                go.GetComponent<MessageItem> ().descText.text =  "Max Area: ".AddColor (Color.white) +  nation._maxArea;
                break;

            case GraphType.MaxAge:
                go.GetComponent<MessageItem> ().descText.text = "Max Cities: ".AddColor (Color.white) +  nation._maxCities;
                break;
            case GraphType.Gold:
                // Gold is rounded up for display: -3.4 shows as "Debt: -3" and 2.1 as "Gold: 3".
                go.GetComponent<MessageItem> ().descText.text = nation._gold < 0 ?
                    "Debt: ".AddColor(Color.white) + Mathf.CeilToInt(nation._gold) :
                    "Gold: ".AddColor(Color.white) + Mathf.CeilToInt(nation._gold);
                break;
        }
    }



    public void CreateNewAllianceRows() {
        if (!allianceTgl.isOn)
            return;
        
        int toAdd = rankedAlliances.Count - rowContainer.childCount;
        int startingIndex = rowContainer.childCount;

        for (int i = 0; i < toAdd; i++) {
            GameObject go = Instantiate (rowPrefab, rowContainer);
            // Same indexing as the nation rows: the remainder binds first, giving startingIndex +
            // i.
            Alliance alliance = rankedAlliances [startingIndex + i% rankedAlliances.Count];
            go.GetComponent<Button> ().onClick.AddListener (() => ClickAlliance (alliance));

            SetAllianceRowData (alliance, go);
        }

        while(rowContainer.childCount > rankedAlliances.Count)
            DestroyImmediate(rowContainer.GetChild(0).gameObject);
    }

    public void UpdateAllianceRows() {
        if (!allianceTgl.isOn)
            return;
        
        for (int i = 0; i < rowContainer.childCount; i++) {
            SetAllianceRowData (rankedAlliances [i], rowContainer.GetChild (i).gameObject);
        }
    }

    public void SetAllianceRowData(Alliance alliance, GameObject go) {
        go.GetComponent<MessageItem> ().backgroundLeft.sprite = Icons.GetAllianceFlag (alliance);
        go.GetComponent<MessageItem> ().titleText.text = alliance._name.AddColor (Color.white);
        go.GetComponent<MessageItem> ().titleText.color = Color.white;
        go.GetComponent<MessageItem> ().descText.fontSize = 16;
        // Alliance rows always show area, whatever graph is active.
        go.GetComponent<MessageItem> ().descText.text = "Area: ".AddColor (Color.white) + alliance._cells.Count;
        go.GetComponent<MessageItem> ().descText.color = Color.white;
    }
}
