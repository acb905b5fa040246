using UnityEngine;

/// <summary>
/// Keeps one instance alive: a later copy destroys itself. Start and Update are left to the subclass.
/// </summary>
public class PersistentHumbleSingleton<T> : MonoBehaviour where T : Component
{
    protected virtual void Awake()
    {
        if (FindObjectOfType<T>() != this)
        {
            Destroy(gameObject);
        }
    }
}
