/*
 * Plays its particles on enable and returns the object to the pool when they stop.
 */
using UnityEngine;

public class MasterBallEffect : MonoBehaviour
{
	public ParticleSystem ps;
	
	void OnEnable ()
	{
		ps.Play();
	}
	
	void Update ()
	{
		if (ps.isPlaying == false)
		{
			AssembleModel.Instance.Despawn (this.transform, "prefabs");
		}
	}
}
