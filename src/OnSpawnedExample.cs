/*
 * Logs this object's name and its pool's name whenever that pool spawns or despawns it, through
 * the OnSpawned and OnDespawned messages.
 */
using UnityEngine;
using PathologicalGames;

public class OnSpawnedExample : MonoBehaviour
{
	void OnSpawned(SpawnPool pool)
	{
		Debuger.Log(string.Format("OnSpawnedExample | OnSpawned running for '{0}' in pool '{1}'.", this.name, pool.poolName));
	}

	void OnDespawned(SpawnPool pool)
	{
		Debuger.Log(string.Format("OnSpawnedExample | OnDespawned unning for '{0}' in pool '{1}'.", this.name, pool.poolName));
	}
}
