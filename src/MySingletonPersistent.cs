/*
 * Singleton base that outlives scene loads. The first instance is kept by DontDestroyOnLoad and
 * any later copy destroys its own GameObject. Instance is never cleared here.
 */
using UnityEngine;

public class MySingletonPersistent<T> : MonoBehaviour where T : Component
{
    //To avoid having to rename classes,
    //the child must subclass like this:
    //public class ChildClass : MySingletonPersistent<ChildClass>
    public static T Instance;

    public virtual void Awake()
    {
        if (Instance == null)
        {
            Instance = this as T;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }
    }
}
