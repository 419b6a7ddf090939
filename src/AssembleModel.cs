using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池. The race's skills, props and effects are spawned from pools instead of being instantiated
/// each time. SpawnInitial loads a prefab from Resources by its path and files it in a pool group
/// under the last part of the path; Spawner then hands out an instance by that short name and
/// Despawn puts it back.
/// </summary>
public class AssembleModel : MonoSingleton<AssembleModel>
{
    // Prefabs by pool group, then by short name.
    private Dictionary<string, Dictionary<string, GameObject>> pools = new Dictionary<string, Dictionary<string, GameObject>>();

    /// <summary>
    /// Loads the prefab at resourcesPath and makes its pool in the group poolName.
    /// </summary>
    public void SpawnInitial(string resourcesPath, string poolName)
    {
        GameObject prefab = Resources.Load(resourcesPath) as GameObject;
        if (prefab == null)
        {
            Debuger.LogError("AssembleModel: no prefab " + resourcesPath);
            return;
        }
        Dictionary<string, GameObject> group;
        if (!pools.TryGetValue(poolName, out group))
        {
            group = new Dictionary<string, GameObject>();
            pools.Add(poolName, group);
        }
        string prefabName = resourcesPath.Substring(resourcesPath.LastIndexOf('/') + 1);
        group[prefabName] = prefab;
        prefab.transform.CreatePool();
    }

    /// <summary>
    /// An active instance of the prefab filed as prefabName in the group poolName, at pos and rot,
    /// under the object named parent when one is named. A prefab not filed yet is loaded from
    /// Resources by that name and filed.
    /// </summary>
    public Transform Spawner(string prefabName, Vector3 pos, Quaternion rot, string parent = "", string poolName = "prefabs")
    {
        GameObject prefab = null;
        Dictionary<string, GameObject> group;
        if (!pools.TryGetValue(poolName, out group) || !group.TryGetValue(prefabName, out prefab))
        {
            Debuger.LogWarning("AssembleModel: " + prefabName + " was not preloaded in " + poolName);
            SpawnInitial(prefabName, poolName);
            if (!pools.TryGetValue(poolName, out group) || !group.TryGetValue(prefabName, out prefab))
            {
                return null;
            }
        }
        Transform instance = prefab.transform.Spawn(pos, rot);
        if (!string.IsNullOrEmpty(parent))
        {
            GameObject parentObject = GameObject.Find(parent);
            if (parentObject != null)
            {
                instance.parent = parentObject.transform;
            }
        }
        return instance;
    }

    /// <summary>
    /// Deactivates a spawned instance and puts it back in its pool; an object that was not spawned
    /// from a pool is destroyed.
    /// </summary>
    public void Despawn(Transform instance, string poolName)
    {
        if (instance == null)
        {
            return;
        }
        instance.Recycle();
    }
}
