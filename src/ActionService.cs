/*
 * Static event hub. Each event pairs a private delegate with a public event whose add accessor
 * ignores a handler already subscribed, plus a static method of matching name that raises it.
 * Raising does nothing when no one listens. Senders and listeners never refer to each other:
 * AreaPainter raises paintTypeChanged from its paintType setter, and AreaPainterHelp listens to
 * it. Handlers run synchronously, in the caller's thread and in subscription order.
 */
using System;
using System.Linq;
using UnityEngine;

public class ActionService
{
    private static Action<bool> _dummy;
    public static event Action<bool> dummy
    {
        add {
            // The duplicate check uses delegate equality, so the same method on the same target is
            // added only once. Removal is never checked.
            if (_dummy == null || !_dummy.GetInvocationList().Contains(value))
            {
                _dummy += value;
            }
        }
        remove {
            _dummy -= value;
        }
    }
    /// <summary>
    /// An exception thrown by a handler reaches the caller and stops the handlers after it.
    /// </summary>
    public static void Dummy(bool state) { _dummy?.Invoke(state); }
    
    
    private static Action<Nation> _luckChanged;
    public static event Action<Nation> luckChanged
    {
        add
        {
            if (_luckChanged == null || !_luckChanged.GetInvocationList().Contains(value))
            {
                _luckChanged += value;
            }
        }
        remove
        {
            _luckChanged -= value;
        }
    }
    public static void LuckChanged(Nation nation) { _luckChanged?.Invoke(nation); }
    
    
    private static Action _randomSetupPlay;
    public static event Action randomSetupPlay
    {
        add
        {
            if (_randomSetupPlay == null || !_randomSetupPlay.GetInvocationList().Contains(value))
            {
                _randomSetupPlay += value;
            }
        }
        remove
        {
            _randomSetupPlay -= value;
        }
    }
    public static void RandomSetupPlay() { _randomSetupPlay?.Invoke(); }
    
    
    private static Action _scenarioSetupPlay;
    public static event Action scenarioSetupPlay
    {
        add
        {
            if (_scenarioSetupPlay == null || !_scenarioSetupPlay.GetInvocationList().Contains(value))
            {
                _scenarioSetupPlay += value;
            }
        }
        remove
        {
            _scenarioSetupPlay -= value;
        }
    }
    public static void ScenarioSetupPlay() { _scenarioSetupPlay?.Invoke(); }
    
    
    
    /// <summary>
    /// Raised by AreaPainter on every assignment to paintType, including the fallback to None in
    /// SetPaintType.
    /// </summary>
    private static Action<AreaPainter.PaintType> _paintTypeChanged;
    public static event Action<AreaPainter.PaintType> paintTypeChanged
    {
        add
        {
            if (_paintTypeChanged == null || !_paintTypeChanged.GetInvocationList().Contains(value))
            {
                _paintTypeChanged += value;
            }
        }
        remove
        {
            _paintTypeChanged -= value;
        }
    }
    public static void PaintTypeChanged(AreaPainter.PaintType paintType) { _paintTypeChanged?.Invoke(paintType); }



    private static Action<bool> _fullVersionStateChange;
    public static event Action<bool> fullVersionStateChange
    {
        add
        {
            if (_fullVersionStateChange == null || !_fullVersionStateChange.GetInvocationList().Contains(value))
            {
                _fullVersionStateChange += value;
            }
        }
        remove
        {
            _fullVersionStateChange -= value;
        }
    }
    /// <summary>
    /// Passes hasAccess to every listener unchanged.
    /// </summary>
    public static void FullVersionStateChange(bool hasAccess) { _fullVersionStateChange?.Invoke(hasAccess); }
    
    
    private static Action<string, int> _steamRichPresence;
    public static event Action<string, int> steamRichPresence
    {
        add {
            if (_steamRichPresence == null || !_steamRichPresence.GetInvocationList().Contains(value))
            {
                _steamRichPresence += value;
            }
        }
        remove
        {
            _steamRichPresence -= value;
        }
    }
    /// <summary>
    /// year is -1 when the caller leaves it out, and listeners receive that -1 as given.
    /// </summary>
    public static void SteamRichPresence(string token, int year = -1) { _steamRichPresence?.Invoke(token, year); }
    
    
    private static Action<string, string, long> _discordRichPresence;
    public static event Action<string, string, long> discordRichPresence
    {
        add {
            if (_discordRichPresence == null || !_discordRichPresence.GetInvocationList().Contains(value))
            {
                _discordRichPresence += value;
            }
        }
        remove
        {
            _discordRichPresence -= value;
        }
    }
    /// <summary>
    /// timeStamp is -1 when the caller leaves it out, and it is passed through unchanged with
    /// details and state.
    /// </summary>
    public static void DiscordRichPresence(string details, string state, long timeStamp = -1) { _discordRichPresence?.Invoke(details, state, timeStamp); }
}
