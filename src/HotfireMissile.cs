/*
 * Drives a pooled missile that rises beside its caster, picks a target by rank, then either locks
 * onto it and falls or is despawned. Fire detaches it and starts Wait, and Update moves it each
 * frame. Once it is tracking, hitting the ground triggers an area death and removes the marker
 * placed on a player target; isOver keeps the despawn from running twice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class HotfireMissile :  SkillManager{
	
	private Transform target;
	private bool isTrack;
	private bool isFire;
	private bool isOver;
	GameObject t;
	
	public override void Init(Transform owner, Transform target, List<string> skillParam, string extraParam = null)
	{
		base.Init(owner, target, skillParam, null);
		
		isFire = false;
		isOver = false;
	}
	
	public override void Fire()
	{
		base.Fire();
		
		this.CacheTransform.parent = null;
		isTrack = false;
		// A 180 degree z rotation flips local down, so Translate(Vector3.down) moves the missile
		// upward until tracking resets the rotation to zero.
		this.CacheTransform.eulerAngles = new Vector3(0,0,180);
		this.CacheTransform.localScale = new Vector3(0.2f, 0.2f, 1);
		// Stopping Wait first keeps a reused missile from running two Wait coroutines at once.
		StopCoroutine("Wait");
		StartCoroutine("Wait");
		iTween.ScaleTo(this.CacheGameObject, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.3f, "easetype", iTween.EaseType.linear));
		isFire = true;
	}
	
	void Update()
	{
		if (isFire)
		{
			if (isTrack)
			{
				this.CacheTransform.Translate (Vector3.down * 15f * Time.deltaTime);
				this.CacheTransform.position = new Vector3 (target.position.x, this.CacheTransform.position.y, this.CacheTransform.position.z);
			}
			else
			{
				this.CacheTransform.Translate(Vector3.down * 8f * Time.deltaTime);
				// Even attribute_2 values hold the missile 0.1 right of the caster's x, and odd
				// values hold it 0.3 left of it.
				if (this.attribute_2 % 2 == 0){
					this.CacheTransform.position = new Vector3(conjure.position.x+0.1f, this.CacheTransform.position.y, this.CacheTransform.position.z);
				}else{
					this.CacheTransform.position = new Vector3(conjure.position.x-0.3f, this.CacheTransform.position.y, this.CacheTransform.position.z);
				}
			}			
		}
		if (transform.localPosition.y <= -20)
		{
			Destroy(t);
		}
	}
	
	IEnumerator Wait()
	{
		// Even attribute_2 picks the target behind at value/2 and odd picks the one in front at
		// (value+1)/2; e.g. 4 gives behind 2 and 3 gives front 2.
		if (this.attribute_2 % 2 == 0){
			target = CharacterMessage.intance.GetBehindTarget(this.conjure,(int)this.attribute_2 / 2);
		}else{
			target = CharacterMessage.intance.GetFrontTarget(this.conjure,(int)(this.attribute_2 + 1) / 2);
		}

		if (target != null && target.GetComponent<Character>().isPlayer)
		{
			t = Instantiate(Resources.Load("Prefab/Target"), transform.position, Quaternion.identity) as GameObject;
			t.transform.parent = target;
			t.transform.localPosition = Vector3.zero;
		}
		
		yield return new WaitForSeconds(1);
		
		if (target != null)
		{
			// After one second the missile locks on only if its x lies within attribute_1 of the
			// target's; otherwise the code below despawns it.
			if (Mathf.Abs(this.CacheTransform.position.x - target.position.x) <= attribute_1)
			{
				this.CacheTransform.position = new Vector3(target.position.x, this.CacheTransform.position.y, this.CacheTransform.position.z);
				this.CacheTransform.eulerAngles = new Vector3(0, 0, 0);
				isTrack = true;
				yield break;
			}
		}
		
		if (isOver == false)
		{
			Destroy(t);
			AssembleModel.Instance.Despawn (this.CacheTransform, "prefabs");
			isOver = true;
		}
	}
	
	void OnTriggerEnter(Collider collision)
	{
		if(collision.CompareTag ("character") && isTrack && collision.transform != this.conjure) {
			
			collision.GetComponent<Character>().DeathEvent(DeathStyle.Fire,this.conjure, SkillName.TrackRain, 0, 0);
		}
		if (collision.CompareTag ("earth") && isTrack){
			SoundManager.intance.Play3DAudioClip(ResourceLoading.GetInstance().audioClip["Boom_3"], this.CacheTransform.position, 1, false, 0);
			AssembleModel.Instance.Spawner ("HotfireMEffect", this.CacheTransform.position + new Vector3(0, 1.05f, -0.1f), Quaternion.identity);
			
			GameManager.intance.TriggerDeath(conjure, this.CacheTransform.position, attribute_3, DeathStyle.Fire, SkillName.FirePower);
			if (isOver == false)
			{
				Destroy(t);
				AssembleModel.Instance.Despawn (this.CacheTransform, "prefabs");
				isOver = true;
			}
		}
	}
}
