// Stand-in for ObjectPoolExtensions (the free "ObjectPool" Unity script): a real pool of instances per prefab;
// written from src's callers.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawn hands out an inactive instance recycled from the prefab's pool, or instantiates a new one, and
/// activates it. Recycle deactivates an instance and puts it back in its prefab's pool; an object that was
/// not spawned from a pool is destroyed.
/// </summary>
public static class ObjectPoolExtensions
{
    // Inactive instances waiting, by prefab.
    private static readonly Dictionary<GameObject, List<GameObject>> pools =
        new Dictionary<GameObject, List<GameObject>>(ReferenceEqualityComparer.Instance);

    // The prefab each spawned instance came from.
    private static readonly Dictionary<GameObject, GameObject> spawned =
        new Dictionary<GameObject, GameObject>(ReferenceEqualityComparer.Instance);

    /// <summary>Makes the prefab's (empty) pool.</summary>
    public static void CreatePool<T>(this T prefab) where T : Component
    {
        if (prefab == null)
        {
            return;
        }
        Pool(prefab.gameObject);
    }

    public static T Spawn<T>(this T prefab) where T : Component
    {
        return Spawn(prefab, prefab.transform.position, prefab.transform.rotation);
    }

    public static T Spawn<T>(this T prefab, Vector3 position) where T : Component
    {
        return Spawn(prefab, position, prefab.transform.rotation);
    }

    /// <summary>An active instance of the prefab at that position and rotation, with no parent.</summary>
    public static T Spawn<T>(this T prefab, Vector3 position, Quaternion rotation) where T : Component
    {
        GameObject prefabObject = prefab.gameObject;
        List<GameObject> pool = Pool(prefabObject);
        GameObject instance = null;
        while (pool.Count > 0 && instance == null)
        {
            // Pooled instances destroyed since (with their scene) are passed over.
            instance = pool[pool.Count - 1];
            pool.RemoveAt(pool.Count - 1);
        }
        if (instance != null)
        {
            instance.transform.position = position;
            instance.transform.rotation = rotation;
        }
        else
        {
            instance = ((T)Object.Instantiate(prefab, position, rotation)).gameObject;
        }
        spawned[instance] = prefabObject;
        instance.SetActive(true);
        return instance.GetComponent<T>();
    }

    /// <summary>Deactivates the object and returns it to its prefab's pool; one not spawned from a pool is destroyed.</summary>
    public static void Recycle<T>(this T obj) where T : Component
    {
        if (obj == null)
        {
            return;
        }
        GameObject instance = obj.gameObject;
        GameObject prefabObject;
        if (spawned.TryGetValue(instance, out prefabObject))
        {
            spawned.Remove(instance);
            instance.transform.parent = null;
            instance.SetActive(false);
            Pool(prefabObject).Add(instance);
        }
        else
        {
            Object.Destroy(instance);
        }
    }

    private static List<GameObject> Pool(GameObject prefab)
    {
        List<GameObject> pool;
        if (!pools.TryGetValue(prefab, out pool))
        {
            pool = new List<GameObject>();
            pools[prefab] = pool;
        }
        return pool;
    }
}
