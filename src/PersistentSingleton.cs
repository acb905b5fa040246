using UnityEngine;

/// <summary>
/// Singleton reached through Instance: the one T in the scene, made on first use when there is none.
/// </summary>
public class PersistentSingleton<T> : MonoBehaviour where T : Component
{
    public static T Instance
    {
        get
        {
            T instance = FindObjectOfType<T>();
            if (instance == null)
            {
                GameObject singletonObject = new GameObject(typeof(T).Name);
                instance = singletonObject.AddComponent(typeof(T)) as T;
            }
            return instance;
        }
    }
}
