/*
 * Plays a casting effect on the caster and spawns two leaf projectiles, one per direction. Start
 * parents it to the caster, loads skill parameters for the caster's level (capped at 30, zero
 * raised to 1) and hooks DestoryEvent, and Update keeps it at the held-item point. It destroys
 * itself when its animation completes or the caster's DestoryEvent fires, and OnDisable unhooks
 * both callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Leafattacks : SkillManager
{
	int level;
	bool finishFlag;
	
	float buffIntensity;
	float buffTime;
	float skillDistance;
	
	Vector3 LocalPosition = new Vector3(0, 0, -0.1f);
	
	void Start ()
	{
		this.CacheTransform.parent = conjure;
		level = System.Math.Min(30, conjure.gameObject.GetComponent<CharacterAttribute>().skillLevels[3]);
		Debug.Log("Leafattacks level : " + level);
		if (level == 0)
		{
			level = 1;
		}
		
		skillParam = Singleton<LoadingResources>.Instance.skillData[SkillName.Leafattack].skilldata[level - 1].skillAttribute;
		
		finishFlag = false;
		StartCoroutine("SpawnSkill");
		
		conjure.GetComponent<Character>().DestoryEvent += DestroyEvent;
	}
	
	void Update()
	{
		if (!finishFlag)
		{
			this.CacheTransform.localPosition = this.CacheCharacterSpriteAnimationHelperLWF.GetHeldItemLocalPosition() + LocalPosition;
		}
	}
	
	void DestroyEvent ()
	{
		Destroy(this.CacheGameObject);
	}
	
	void OnDisable()
	{
		// Clearing AnimationCompleted drops the animator's reference to this object's handler.
		if (this.Cachetk2dSpriteAnimator != null && this.Cachetk2dSpriteAnimator.AnimationCompleted != null)
		{
			this.Cachetk2dSpriteAnimator.AnimationCompleted = null;
		}
		if (conjure != null)
			conjure.GetComponent<Character>().DestoryEvent -= DestroyEvent;
	}
	
	void PlayEffect()
	{
		this.Cachetk2dSpriteAnimator.AnimationCompleted = AnimationComplete;
		this.Cachetk2dSpriteAnimator.Play();
	}
	
	void AnimationComplete (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		Destroy(this.CacheGameObject);
	}
	
	IEnumerator SpawnSkill ()
	{
		PlayEffect();
		this.CacheCharacter.AnimOfReleseSkill(SkillName.Leafattack);
		yield return new WaitForSeconds(0.2f);
		
		for (int i = 1; i <= 2; i++)
		{
			// i is passed as extraParam, so the leaf with i = 2 flies left and the one with i = 1
			// flies right.
			Transform skill = AssembleModel.Instance.Spawner("Leafattack", conjure.position + new Vector3(0, 0, 0), Quaternion.identity);
			SkillManager SM = skill.GetComponent<SkillManager>();
			
			SM.Init(conjure, null, skillParam, "" + i);
			SM.Fire();
		}
	}
}
