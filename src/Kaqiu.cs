/*
 * Launches a ball from the caster that homes on the first-ranked character and explodes on it, on
 * an end trigger, or after flying too far. Start reads distance, buff time and buff value from the
 * skill data, or fixed values in guide mode, then parents the ball to the caster and buffs the
 * caster. PlayAnimation, invoked 1.3 s later, releases it and starts tracking, and Update moves
 * and retargets it each frame. OnLast and a hit on the target both disable the collider, remove
 * the marker and schedule destruction.
 */
using UnityEngine;
using System.Collections;

public class Kaqiu : SkillManager {

	private Transform target;
	private Vector3 moveDirection = Vector3.zero;
	private float initialX;
	private bool isover;
	private bool isTrack;
	private bool isTrackFlag;
	private bool isMove;

	private float distance;
	private float buffTime;
	private string buffValue;
	
	public ParticleSystem KaqiuEffectAnim;
	public ParticleSystem KaqiuEffectBombAnim;
	private int level;
	GameObject t;
	Transform LastTarget;
	
	void Start()
	{
		SoundManager.intance.Play3DAudioClip(ResourceLoading.GetInstance().audioClip["DuronBoring"], this.transform.position, 1, false, 0).transform.parent = this.transform;
		SoundManager.intance.Play3DAudioClip(ResourceLoading.GetInstance().audioClip["DuronBoring_Attack"], this.transform.position, 1, false, 0).transform.parent = this.transform;
		if (GlobalData.gameModeType != GameModeType.Guide)
		{
			// The level is capped at 30 and raised to 1 when zero or below, so level - 1 stays a
			// valid index.
			level = System.Math.Min(30, conjure.GetComponent<CharacterAttribute>().skillLevels[4]);
			if (level <= 0)
			{
				level = 1;
			}
			skillParam = Singleton<LoadingResources>.Instance.skillData[SkillName.Kaqiu].skilldata[level - 1].skillAttribute;
		}
		else
		{
			// Guide mode uses fixed values: 10 units of distance, 2 s of buff and a buff value of
			// 0.06.
			skillParam = new System.Collections.Generic.List<string>();
			skillParam.Add("10");
			skillParam.Add("2");
			skillParam.Add("0.06");
		}
		
		distance = float.Parse(skillParam[0]);
		buffTime = float.Parse(skillParam[1]);
		buffValue = skillParam[2];
		this.CacheCharacter.AnimOfReleseSkill(SkillName.Kaqiu);
		this.CacheTransform.position = conjure.position + new Vector3(0.4f, 0.1f, 0);
		this.CacheTransform.parent = conjure;
		initialX = this.CacheTransform.position.x;
		isover = false;
		isTrack = false;
		isTrackFlag = false;
		isMove = false;
		
		moveDirection = Vector3.right;
		this.CacheCharacter.mBuffMgr.AddBuff(this.CacheCharacter, BuffID.SUBNEGATIVE, buffTime, buffValue, null);
		KaqiuEffectAnim.Play();
		KaqiuEffectBombAnim.Stop();
		
		Invoke("PlayAnimation", 1.3f);
	}
	
	void PlayAnimation ()
	{
		this.CacheTransform.parent = null;
		isMove = true;
		isTrack = true;
		GetTarget (conjure);
	}
	
	void Update()
	{
		if (isover == false && isMove)
		{
			// Moves at 16 units per second along moveDirection, which tracking keeps pointed at
			// the target.
			this.CacheTransform.Translate(moveDirection * 16 * Time.deltaTime);
		}
		
		// Past distance units from the start x, the ball ends through OnLast. This check runs
		// every frame until the ball has ended.
		if (!isover && this.CacheTransform.position.x >= distance + initialX)
		{
			OnLast();
		}
		
		if (isTrack)
		{
			GetTarget (this.conjure);
			
			if (target != null)
			{
				moveDirection = Vector3.Normalize(target.position - this.CacheTransform.position);	
				
				// Once the ball passes the target's x, tracking stops and Over turns it right and
				// ends it three seconds later.
				if (this.CacheTransform.position.x >= target.position.x && isTrack)
				{
					isTrack = false;
					StartCoroutine("Over");
				}
			}
		}
	}
	
	void OnTriggerEnter(Collider collision)
	{
		if (collision.gameObject.tag == "end")
		{
			OnLast();
		}
		
		if (collision.gameObject.tag == "character" && this.conjure != null && collision.transform != this.conjure)
		{
			// Only the tracked target sets off the explosion; any other character touched still
			// receives the death event.
			if (target == collision.transform)
			{
				KaqiuEffectAnim.gameObject.SetActive (false);
				KaqiuEffectBombAnim.Play();
				SoundManager.intance.Play3DAudioClip(ResourceLoading.GetInstance().audioClip["Boom_2"], this.transform.position, 1, false, 0);
				isover = true;
				this.CacheCollider.enabled = false;
				KaqiuEffectAnim.Stop();
				//飞弹击中角色时顺便把指示箭头删掉
				Destroy (t);
				Destroy(this.CacheGameObject, 0.3f);
			}
			collision.gameObject.GetComponent<Character>().DeathEvent(DeathStyle.Kaqiu, this.conjure, SkillName.Kaqiu, 0, 0);
		}
	}

	public void GetTarget(Transform value){
		// The target is rank 0 on every call regardless of the argument; if it is absent or is the
		// caster, tracking stops and Over runs.
		target = CharacterMessage.intance.GetRankTarget(0);
		if (target == null || target == conjure){
			isTrack = false;
			StartCoroutine("Over");
			return;
		}
		isTrack = true;
		if (target.GetComponent<Character>().isPlayer)
		{
			// The marker is rebuilt only when the target changes, so per-frame calls from Update
			// do not recreate it.
			if (LastTarget == null || LastTarget != this.target){
				if (t != null){
					Destroy (t);
				}
				t = Instantiate(Resources.Load("Prefab/Target"), this.transform.position, Quaternion.identity) as GameObject;
				t.transform.parent = target;
				t.transform.localPosition = Vector3.zero;
			}
		}
		LastTarget = target;
	}
	
	IEnumerator Over()
	{
		moveDirection = Vector3.right;
        iTween.RotateTo(this.CacheGameObject, iTween.Hash("z", 30, "time", 1, "easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds(3f);
		OnLast();
	}
	
	void OnLast()
	{
		SoundManager.intance.Play3DAudioClip(ResourceLoading.GetInstance().audioClip["Boom_2"], this.transform.position, 1, false, 0);
		isover = true;
		this.CacheCollider.enabled = false;
		KaqiuEffectAnim.Stop();
		Destroy (t);
		Destroy(this.CacheGameObject, 1f);
	}
}
