using UnityEngine;

/// <summary>
/// UI link to one nation (origin, killer, puppet master, a city's rightful owner).
/// </summary>
public class NationLink : MonoBehaviour
{
    public Nation nation;

    /// <summary>
    /// The linked nation's data, which is the nation itself (Nation.data).
    /// </summary>
    public Nation data { get => nation; set => nation = value; }
}
