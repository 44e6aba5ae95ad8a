/// <summary>
/// What State_Setup.SaveScenario wrote to disk: the name of the scenario's folder under Maps/.
/// </summary>
public class ScenarioDiskData
{
    public string scenarioName;
}
