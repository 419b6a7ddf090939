/*
 * Moves a pooled fire bullet in a straight line once fired, and returns it to the pool after it
 * covers attribute_1 units or when CauseDamage is called. Fire records the start point that Update
 * measures from, and a character other than the caster that touches it receives a fire death
 * event.
 */
using UnityEngine;
using System.Collections.Generic;

public class HotfireBullet : SkillManager
{
	private Vector3 initPos;
	private bool isFire;
	Vector3 bulletSpeed1 = new Vector3(15f, -1f, 0);
	Vector3 bulletSpeed2 = new Vector3(15f, 0, 0);
	
	public override void Init(Transform owner, Transform target, List<string> skillParam, string extraParam = null)
	{
		base.Init(owner, target, skillParam, null);
		
		isFire = false;
	}
	
	public override void Fire()
	{
		base.Fire();
		
		initPos = this.CacheTransform.position;
		this.CacheTransform.parent = null;
		isFire = true;
	}
	
	void Update()
	{
		if (isFire)
		{
			Vector3 pos = this.CacheTransform.position - initPos;
			
			// Straight-line distance from the point recorded in Fire; e.g. a 9 x, 12 y offset
			// gives 15.
			if (Mathf.Sqrt(pos.x * pos.x + pos.y * pos.y + pos.z * pos.z) >= this.attribute_1)
			{
				AssembleModel.Instance.Despawn(this.CacheTransform, "prefabs");
			}
			if (this.attribute_2 == 1){
				this.CacheTransform.Translate(bulletSpeed1 * Time.deltaTime);
			}else{
				this.CacheTransform.Translate(bulletSpeed2 * Time.deltaTime);
			}
		}
	}
	
	void OnTriggerEnter(Collider collision)
	{
		if(collision.CompareTag ("character") && this.conjure != collision.transform) {
			collision.GetComponent<Character>().DeathEvent(DeathStyle.Fire,this.conjure, SkillName.TrackRain, 0, 0);
		}
	}
	public void Divorce (){
		this.CacheTransform.parent =null;
	}
	public override void CauseDamage()
	{
		AssembleModel.Instance.Despawn(this.CacheTransform, "prefabs");
	}
}
