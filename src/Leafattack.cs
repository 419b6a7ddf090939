/*
 * Moves a pooled leaf projectile left or right and slows characters it touches, returning to the
 * pool after distance units or on an end trigger. Init reads distance, slow time and slow amount
 * from the skill parameters and picks the direction from extraParam; Fire records the start x and
 * plays the animation.
 */
using UnityEngine;
using System.Collections.Generic;

public class Leafattack : SkillManager
{
	private float distance;
	private string subSpeed;
	private float skillTime;
	
	private int OnlyID;
	private bool finishFlag;
	private bool trackFlag;
	private float initialX;
	private float leafSize;
	public tk2dSpriteAnimator effectAmation;
	
	private Vector3 moveDirection;
	private Vector3 leafScale = new Vector3(0, 0, 1);
	
	public override void Init(Transform owner, Transform target, List<string> skillParam, string extraParam = null)
	{
		base.Init(owner, target, skillParam, null);
		
		if (skillParam.Count > 0)
		{
			distance = float.Parse(skillParam[0]);
			skillTime = float.Parse(skillParam[1]);
			subSpeed = skillParam[2];
			
			// extraParam "2" sends the leaf left, and any other non-null value sends it right;
			// null leaves moveDirection unchanged.
			if (extraParam != null)
			{
				if (extraParam == "2")
				{
					moveDirection = Vector3.left;
				}
				else
				{
					moveDirection = Vector3.right;
				}
			}
		}
	}
	
	public override void Fire()
	{
		base.Fire();
		
		finishFlag = false;
		trackFlag = false;
		leafSize = 0;
		
		initialX = this.CacheTransform.position.x;
		effectAmation.Play();
	}
	
	void Update()
	{
		if (finishFlag == false)
		{
			this.CacheTransform.Translate(moveDirection * 10 * Time.deltaTime);
		}
		// The absolute x offset applies the limit in both directions; e.g. a start of 5 and
		// distance 8 end at 13 or -3.
		if (Mathf.Abs(this.transform.position.x - initialX) >= distance)
		{
			Over();
		}
	}
	
	void OnTriggerEnter(Collider collision)
	{
		if (collision.gameObject.tag == "end")
		{
			Over();
		}
		if (collision.gameObject.tag == "character" && this.conjure != null && collision.transform != this.conjure)
		{
			collision.GetComponent<Character>().Heart_NetWorkDone(HeartStyle.Leafattack, skillTime, float.Parse(subSpeed), 0, collision.GetComponent<CharacterAttribute>().dbid);
		}
	}
	
	void Over()
	{
		finishFlag = true;
		effectAmation.Stop();
		AssembleModel.Instance.Despawn (this.CacheTransform, "prefabs");
	}
}
