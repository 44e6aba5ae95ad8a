/// <summary>
/// Nation modifiers shown in the nation menu.
/// </summary>
public static class NationMenu
{
    /// <summary>
    /// Income factor from combat efficiency: at war each point adds 1% (CE 5 gives 1.05); outside
    /// war it is 1.
    /// </summary>
    public static float getCombatEfficiencyIncomeModifier(int combatEfficiency, bool atWar)
    {
        if (!atWar)
            return 1f;

        return 1f + combatEfficiency / 100f;
    }
}
