using UnityEngine;
using System.Collections;
using PathologicalGames;

public class ReallySimpleAudioSpawner : MonoBehaviour
{
	public AudioSource prefab;
	
	/// <summary>
	/// Taken from a SpawnPool on this same GameObject, not looked up by name.
	/// </summary>
	private SpawnPool pool;
	public float spawnInterval = 2;
	
	
	void Start()
	{
		
		// You should cache a reference to the pool in the Start()/Awake() functions:
		// NOTE: The spawn pool must "Instantiate" and prepare it's first instance on a Start() function.
		// If you call this in Awake() you may get a "Pool not found error"
		pool = GetComponent<SpawnPool>();
		
		// Start Spawning
		StartCoroutine(Spawner());
	}


	IEnumerator Spawner()
	{
		// Runs until the GameObject is deactivated or destroyed.
		while (true)
		{
			// Spawns one instance every spawnInterval seconds, with a random pitch from 0.7 to
			// 1.4.
			AudioSource inst = (AudioSource)pool.Spawn(prefab, transform.position, transform.rotation);
			
            // The rest is unnessesary, but it just showing that something is being worked with:
            inst.pitch = Random.Range(0.7f, 1.4f);
           
            // You've got 6 of the audio source prefab.
            // Half of each will spawn every interval.
            yield return new WaitForSeconds(spawnInterval);
        }
	}
}
