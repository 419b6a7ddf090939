/*
 * A pickup box that turns itself into a gravity-free trigger and, when the main player enters it,
 * removes itself with a particle burst and a pickup sound.
 */
using UnityEngine;

public class GameGuideBox : MonoBehaviour {


	// Use this for initialization
	void Start () {
        Rigidbody rBody = gameObject.AddComponent<Rigidbody>();
        rBody.useGravity = false;
        BoxCollider col = gameObject.AddComponent<BoxCollider>();
        col.isTrigger = true;
        col.size = new Vector3(1, 1, 1);
	}


    void OnTriggerEnter(Collider other)
    {
		if (other.CompareTag("character"))
        {
			// Other objects tagged character pass the tag check, so only the main player's own
			// transform triggers the pickup.
			if(other.transform == CharacterAttributeOfMainPlayer.instance.mainPlayer)
			{
	            Destroy(gameObject);
	            //粒子试试
				MonoSingleton<AssembleModel>.Instance.Spawner("PropBoxParticle", transform.position, Quaternion.identity, string.Empty, "prefabs");
	
	            SoundManager.intance.Play2DAudioClip(ResourceLoading.GetInstance().audioClip["GetProp"], 0.8f, false);
			}
        }
    }
}
