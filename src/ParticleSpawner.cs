using UnityEngine;

/// <summary>
/// Spawns particle effects on the map.
/// </summary>
public class ParticleSpawner : MySingleton<ParticleSpawner>
{
    [SerializeField] public Sprite coinSprite;
    [SerializeField] public ParticleSystem bloodBurst;

    /// <summary>
    /// burst holds x and y of the position, z the size and w the rotation in degrees.
    /// </summary>
    public void SpawnBloodBurst(Vector4 burst)
    {
        ParticleSystem particles = Instantiate(bloodBurst, new Vector3(burst.x, burst.y, 0), Quaternion.Euler(0, 0, burst.w));
        particles.transform.localScale *= burst.z;
    }
}
