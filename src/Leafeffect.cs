/*
 * Plays an effect for a given time and then returns it to the pool, or sooner if the linked
 * character dies. mOverFlag lets only the first of the timer or the death handler despawn the
 * object, and OnDisable drops the death subscription.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Leafeffect : MonoBehaviour
{
	public tk2dSpriteAnimator anim;
	
	Character mCharacter;
	bool mOverFlag;
	
	public void Play(float time, Character character = null)
	{
		mCharacter = character;
		mOverFlag = false;
		anim.Stop();
		if (mCharacter != null)
			mCharacter.CharacterDeath += HandleDeathEvent;
		
		StartCoroutine(PlayAnim(time));
	}
	
	void OnDisable()
	{
		if (mCharacter != null)
			mCharacter.CharacterDeath -= HandleDeathEvent;
	}
	
	IEnumerator PlayAnim(float time)
	{
		anim.Play();
		yield return new WaitForSeconds(time);
		if (mOverFlag == false)
		{
			AssembleModel.Instance.Despawn (this.transform, "prefabs");
			mOverFlag = true;
		}
	}
	
	private void HandleDeathEvent ()
	{
		if (mOverFlag == false)
		{
			AssembleModel.Instance.Despawn (this.transform, "prefabs");
			mOverFlag = true;
		}
	}
}
