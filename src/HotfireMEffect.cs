/*
 * Plays its particle system on enable and returns the object to the pool once playback stops.
 */
using UnityEngine;

public class HotfireMEffect : MonoBehaviour {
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
