/*
 * Destroys this object as soon as its tk2dSpriteAnimator is no longer playing the
 * "KeyStandExplode" clip, checked every frame.
 */
using UnityEngine;

public class KeyStandExplode : MonoBehaviour {
	tk2dSpriteAnimator at;
	void Awake () {
		at=GetComponent<tk2dSpriteAnimator>();	
	}
	

	void Update () {
		if(!at.IsPlaying("KeyStandExplode")){
			Destroy(gameObject);
		}
	}
}
