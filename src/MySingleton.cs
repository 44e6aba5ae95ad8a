/*
 * Per-scene singleton base. The first instance to wake becomes Instance, later copies destroy
 * their own GameObject, and OnDestroy clears Instance for the next scene.
 */
using UnityEngine;

public class MySingleton<T> : MonoBehaviour where T : Component
{
    public static T Instance;

    public virtual void Awake()
    {
        if (Instance == null)
        {
            Instance = this as T;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }
    }

    public void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
