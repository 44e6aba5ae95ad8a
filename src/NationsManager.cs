using System.Collections.Generic;

/// <summary>
/// The nations placed during setup; _nations is the one list of nations in play (Nation.all).
/// </summary>
public class NationsManager
{
    public static NationsManager Instance = new NationsManager();

    public List<Nation> _nations => Nation.all;
}
