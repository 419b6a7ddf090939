using UnityEngine;

/// <summary>
/// Singleton component kept across scene loads. Instance returns the live T: the one that woke up
/// first, else one already in the scene, else (none, or the old one was destroyed) a fresh T on a
/// new GameObject named after T.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            // A destroyed instance compares equal to null, so it is replaced here.
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    // AddComponent runs Awake, which records the new component as well.
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    /// <summary>
    /// The first T to wake becomes the instance and survives scene loads; a later duplicate
    /// component removes itself so every caller keeps talking to the same object.
    /// </summary>
    protected virtual void Awake()
    {
        if (instance == null)
        {
            instance = (T)this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(this);
        }
    }
}
