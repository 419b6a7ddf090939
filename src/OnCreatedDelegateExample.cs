/*
 * Registers a callback in Awake that logs the pool's name once the pool named "Audio" is created.
 */
using UnityEngine;
using PathologicalGames;

public class OnCreatedDelegateExample : MonoBehaviour
{
	void Awake()
	{
		PoolManager.Pools.AddOnCreatedDelegate("Audio", RunMe);
	}

	public void RunMe(SpawnPool pool)
	{
		Debuger.Log("Delegate ran for pool " + pool.poolName);
	}
}
