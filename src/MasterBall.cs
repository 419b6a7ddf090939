/*
 * Drives a pooled thrown ball through three states: launched with a set velocity and no gravity,
 * then falling under gravity, then stopped. Fire enters state 1, which starts a 0.35 s timer into
 * state 2. Hitting the ground spawns an effect and despawns the ball, while CauseDamage moves it
 * to state 3, where it shakes, spawns a star and despawns. isRetry lets only one of these paths
 * despawn it, and each Fire registers it in the shared skill library under a new id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MasterBall : SkillManager
{
	const int STATE_1 = 1;
	const int STATE_2 = 2;
	const int STATE_3 = 3;
	GameObject sound;
	Vector3 EulerAngles = new Vector3(0, 0, 30);

	int state;
	bool isRetry;
	int countTurn;
	int OnlyID;

	float skillDistance;
	float skillTime;

	float mXVelocity;
	public override void Init(Transform owner, Transform target, List<string> skillParam, string extraParam = null )
	{
		base.Init(owner, target, skillParam, null);
		countTurn = 0;
		
		if (skillParam.Count > 0)
		{
			skillDistance = float.Parse(skillParam[1]);
			skillTime = float.Parse(skillParam[2]);
			// Horizontal speed starts at 10, grows with distance and caps at 13; e.g. distance 15
			// gives 10 + 0.5 * 3 = 11.5.
			mXVelocity = 10 + Mathf.Clamp01(skillDistance / 30.0f) * 3;
		}
	}
	
	public override void Fire()
	{
		base.Fire();
		
		isRetry = false;
		
		// The brick sound plays only from the second Fire on, since only Init resets countTurn to
		// zero.
		if (countTurn > 0)
		{
			sound = SoundManager.intance.Play3DAudioClip(ResourceLoading.GetInstance().audioClip["Brick"], this.CacheTransform.position, 1, true, 0);
			sound.transform.parent = this.CacheTransform;
		}
		countTurn++;
		this.CacheCollider.enabled = true;
		// Setting state to 3 first keeps SetDartState(STATE_1) from being skipped as a repeat of
		// the current state.
		state = STATE_3;
		this.CacheGameObject.layer = 14;
		SetDartState(STATE_1);
		// The id is the library's count plus one; e.g. with 4 entries the next id is 5.
		OnlyID = CharacterMessage.intance.skillLibrary.Count + 1;
		CharacterMessage.intance.skillLibrary.Add (OnlyID,this.CacheGameObject);
	}
	
	void Update()
	{
		if (state == STATE_1 || state == STATE_2)
		{
			this.CacheTransform.eulerAngles += EulerAngles;
		}
	}
	
	void Over ()
	{
		SetDartState(STATE_3);
	}
	IEnumerator StateChange()
	{
		yield return new WaitForSeconds(0.35f);
		SetDartState(STATE_2);
	}
	
	void STATEONE()
	{
		this.CacheRigidbody.velocity = new Vector3(mXVelocity, 1, 0);
		this.CacheTransform.position += new Vector3(-0.2f, 0.5f, 0);
		this.CacheRigidbody.useGravity = false;
		StartCoroutine("StateChange");
	}
	void STATETWO()
	{
		this.CacheRigidbody.useGravity = true;
	}
	void STATETHREE()
	{
		StopCoroutine("StateChange");
		this.CacheRigidbody.useGravity = false;
		this.CacheGameObject.layer = 11;
		this.CacheRigidbody.velocity = Vector3.zero;
		
		if (this.CacheGameObject.activeSelf)
		{
			StartCoroutine("Trembling");
		}
	}
	
	void SetDartState(int newState)
	{
		// Entering the current state again does nothing, so each state's setup runs once per
		// change.
		if (state == newState)
		{
			return;
		}
		state = newState;
		switch (newState)
		{
		case STATE_1:
			STATEONE();
			break;
		case STATE_2:
			STATETWO();
			break;
		case STATE_3:
			STATETHREE();
			break;
		}
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag == "earth" && isRetry == false)
		{
			Destroy(sound);
			AssembleModel.Instance.Spawner ("MasterBallEffect", this.CacheTransform.position, Quaternion.identity);
			
			StopCoroutine("StateChange");
			this.CacheRigidbody.useGravity = false;
			this.CacheCollider.enabled = false;
			this.CacheRigidbody.velocity = new Vector3(0, 0, 0);
			isRetry = true;
			AssembleModel.Instance.Despawn (this.CacheTransform, "prefabs");
		}
		if (collider.gameObject.tag == "character" && this.conjure != null && collider.transform != this.conjure)
		{
			collider.gameObject.GetComponent<Character>().DeathEvent(DeathStyle.CrashedBlood, this.conjure, SkillName.MasterBall, skillTime, OnlyID);
		}
	}
	public override void CauseDamage ()
	{
		Destroy(sound);
		Over();
		this.CacheTransform.eulerAngles = new Vector3(0, 0, 0);
	}
	IEnumerator Trembling ()
	{
		yield return new WaitForSeconds(0.3f);
		// The collider center is raised 0.68 while shaking and lowered again before despawning, so
		// a reused ball starts with its earlier center.
		this.CacheGameObject.GetComponent<BoxCollider>().center += new Vector3(0, 0.68f, 0);
		iTween.ShakeRotation(this.CacheGameObject, iTween.Hash("z", 20f, "time", 1, "easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds(0.3f);
		Instantiate(Resources.Load("Effect/WhiteStar") as GameObject, this.CacheTransform.position, Quaternion.identity);
		if (isRetry == false)
		{
			isRetry = true;
			this.CacheGameObject.GetComponent<BoxCollider>().center -= new Vector3(0, 0.68f, 0);
			AssembleModel.Instance.Despawn (this.CacheTransform, "prefabs");
		}
	}
}
