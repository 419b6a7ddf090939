using UnityEngine;
using System.Collections;
using PathologicalGames;

public class ParticleWaitTest : MonoBehaviour
{
	public string particlesPoolName;
	public ParticleSystem particleSystemPrefab;
	public float spawnInterval = 0.25f;
	
	
	IEnumerator Start()
	{
		SpawnPool particlesPool = PoolManager.Pools[particlesPoolName];
		// The prefab's own position and rotation are reused for every spawn below.
		ParticleSystem prefab = particleSystemPrefab;
		Vector3 prefabXform = particleSystemPrefab.transform.position;
		Quaternion prefabRot = particleSystemPrefab.transform.rotation;
		
		
		while (true)
		{
			// Emit more particles
			yield return new WaitForSeconds(spawnInterval);
			
			// 1. Spawn the instance
			// 2. Wait until its' dead (see IsAlive check below)
			// 3. Afterward spawn a new instance, delay it, and despawn it quickly
			// 4. Show off that it's still available to spawn from.
			ParticleSystem emitter = (ParticleSystem)particlesPool.Spawn(prefab, prefabXform, prefabRot);
			// IsAlive(true) also checks child systems; polling every 3 s means the next spawn can
			// come up to 3 s after the emitter dies.
			while (emitter.IsAlive(true))
			{
				yield return new WaitForSeconds(3f);
			}
			
			ParticleSystem inst = (ParticleSystem)particlesPool.Spawn(prefab, prefabXform, prefabRot);
			// Despawn is delayed 2 s after this spawn.
			particlesPool.Despawn(inst.transform, 2f);

			yield return new WaitForSeconds(2f);
			// Spawned after the delayed despawn to show the instance can be reused.
			particlesPool.Spawn(prefab, prefabXform, prefabRot);	
		}
	}
}
