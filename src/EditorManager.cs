/// <summary>
/// Home of the scenario editor's shared helpers (imported with `using static` by
/// ScenarioGenerator); it has none of its own yet.
/// </summary>
public static class EditorManager
{
}
