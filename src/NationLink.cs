using UnityEngine;

/// <summary>
/// UI link to one nation (origin, killer, puppet master, a city's rightful owner).
/// </summary>
public class NationLink : MonoBehaviour
{
    public Nation nation;
}
