/*
 * Spawns the configured particle prefab from the named pool at this object's position and
 * rotation, and repeats forever every spawnInterval seconds.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class ReallySimpleParticleSpawner : MonoBehaviour
{
	public string poolName;
	public ParticleSystem prefab;
	public float spawnInterval = 1;
	
	
	void Start()
	{
		StartCoroutine(ParticleSpawner());
	}


	IEnumerator ParticleSpawner()
	{
		while (true)
		{
			// The pool is looked up by name on every pass.
			PoolManager.Pools[poolName].Spawn(
				prefab, 
				transform.position, 
				transform.rotation);
			
			yield return new WaitForSeconds(spawnInterval);
		}
	}
}
