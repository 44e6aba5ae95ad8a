/*
 * Keeps a static table of how much each nation regards each target nation. Changes go through the
 * static UpdateOpinion, which raises updateOpinion. The enabled instance's handler adds the
 * change, creating missing entries at 0 first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OpinionManager : MySingleton<OpinionManager>
{
    /// <summary>
    /// Replaced with an empty table in OnEnable only while Settings.gameOpened is true; otherwise
    /// the previous table stays as it is.
    /// </summary>
    public static Dictionary<Nation, Dictionary<Nation, float>> opinions;

    public static void UpdateOpinion(Nation nation, Nation opinionTarget, float opinionChange)
    {
        // Invoking an event with no subscribers throws, so an enabled OpinionManager must exist
        // before this is called.
        updateOpinion(nation, opinionTarget, opinionChange);
    }
    public static event Action<Nation, Nation, float> updateOpinion;

    public override void Awake()
    {
        base.Awake();
        // Awake calls OnEnable, and Unity also calls OnEnable; OnEnable subscribes the handler once.
        OnEnable();
    }

    public void OnEnable()
    {
        if (Settings.gameOpened)
            opinions = new Dictionary<Nation, Dictionary<Nation, float>>();
        updateOpinion -= OnUpdateOpinion;
        updateOpinion += OnUpdateOpinion;
    }

    public void OnDisable()
    {
        updateOpinion -= OnUpdateOpinion;
    }

    public void OnUpdateOpinion(Nation nation, Nation opinionTarget, float opinionChange)
    {
        if (!opinions.ContainsKey(nation))
        {
            opinions[nation] = new Dictionary<Nation, float>();
        }

        if (!opinions[nation].ContainsKey(opinionTarget))
        {
            opinions[nation][opinionTarget] = 0;
        }

        // Changes add up, so +10 followed by −4 leaves 6.
        opinions[nation][opinionTarget] += opinionChange;
    }

    /// <summary>
    /// Reading an unknown pair also stores it. The first read of A towards B returns 0 and adds
    /// that entry.
    /// </summary>
    public static float GetOpinion(Nation nation, Nation opinionTarget)
    {
        if (!opinions.ContainsKey(nation))
        {
            opinions[nation] = new Dictionary<Nation, float>();
        }

        if (!opinions[nation].ContainsKey(opinionTarget))
        {
            opinions[nation][opinionTarget] = 0;
        }

        return opinions[nation][opinionTarget];
    }
}
