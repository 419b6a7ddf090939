/*
 * Attaches a speed-boost item to the caster's held-item point, speeds the character up for a
 * level-based time, then fades the item out and destroys it. Start reads speed and duration for
 * the level in skillLevels[2], starts acceleration and hooks DestoryEvent; TurnOn fades the sprite
 * in and starts the timers. Either SkillTime expiring or DestoryEvent firing ends acceleration,
 * detaches the item and starts Over, which destroys it three seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class JindowinXuXu : SkillManager {
	
	public ParticleSystem BlowParticle;
	public ParticleSystem Tuoweiarticle;
	public ParticleSystem disAppear;
	float times;
	float speed;
	Character character;
	bool isover;
	tk2dSprite sprite;
	CharacterSpriteAnimationHelperLWF characterSpriteAnimationHelperLWF;
	int level;
	GameObject source;
	
	Vector3 LocalPosition = new Vector3(-1.57f, -0.6f, -0.1f);
	
	void Start(){
		//飞行道具音效
		source = SoundManager.intance.Play3DAudioClip(ResourceLoading.GetInstance().audioClip["SpeedBoost"], transform.position, 1, false, 0);
		source.transform.parent = transform;
		
		transform.parent = conjure;
		character = conjure.GetComponent<Character>();
		characterSpriteAnimationHelperLWF = conjure.GetComponent<CharacterSpriteAnimationHelperLWF>();
		sprite = GetComponent<tk2dSprite>();
		level = conjure.GetComponent<CharacterAttribute>().skillLevels[2];
		// level - 1 turns the level into an index, so level 1 reads entry 0.
		List<string> skillParam = Singleton<LoadingResources>.Instance.skillData[SkillName.Jindowin].skilldata[level - 1].skillAttribute;
		transform.localPosition = characterSpriteAnimationHelperLWF.GetHeldItemLocalPosition() + LocalPosition;
		
		speed = float.Parse(skillParam[0]);
		times = float.Parse(skillParam[1]);
		// isover stays true until TurnOn's 0.3 s delay ends, so Update does not reposition the
		// item before then.
		isover = true;
		character.StartAccelerate(speed);
		BlowParticle.Play();
		character.DestoryEvent += DestoryEvent;
		StartCoroutine("TurnOn");
	}
	
	IEnumerator TurnOn(){
		//奔跑动效延迟0.3s
		yield return new WaitForSeconds(0.3f);
		isover = false;
		character.AnimOfReleseSkill(SkillName.Skate);
		// Alpha rises by 0.1 every 0.02 s, so a fade-in from 0 takes ten steps, about 0.2 s.
		while (sprite.color.a < 1)
		{
			sprite.color += new Color(0, 0, 0, 0.1f);
			yield return new WaitForSeconds(0.02f);
		}  
		
		//尾气调整
		BlowParticle.transform.position += new Vector3(-0.6f, -0.1f, 0);
		for(int i = 0; i < BlowParticle.transform.childCount; i++){
			BlowParticle.transform.GetChild(i).GetComponent<ParticleSystem>().startLifetime = 0.4F;
		}
		
		
		sprite.color = new Color(1f, 1f, 1f, 1f);
		
		
		
		Play ();
	}

	void Play ()
	{
		//	尾气
		Tuoweiarticle.Play ();
		StartCoroutine ("TailDeal");
		StartCoroutine ("SkillTime");
	}
	
	void Update(){
		if(!isover){
			transform.localPosition = characterSpriteAnimationHelperLWF.GetHeldItemLocalPosition() + LocalPosition;
		}
	}
	
	void DestoryEvent(){
		if(BlowParticle != null){
			BlowParticle.Stop();
		}
		
		Tuoweiarticle.Stop();
		StopCoroutine("SkillTime");
		
		rigidbody.useGravity = true;
		character.EndAccelerate(speed);
		character.SetNormalState();
		transform.parent = null;
		// While isover is false the item is still shown, so it is hidden and the disappear effect
		// plays; once Over has started this is skipped.
		if(!isover){
			sprite.color = new Color(0, 0, 0, 0);
			disAppear.Play();
		}
		StartCoroutine("Over");
	}

	void OnDestroy ()
	{
		character.DestoryEvent -= DestoryEvent;
	}
	
	IEnumerator Over(){
		isover = true;
		yield return new WaitForSeconds(3);
		BlowParticle.Stop();
		Destroy(gameObject);
	}
	
	IEnumerator TailDeal(){		
		yield return new WaitForSeconds(0.3f);;
		// Each frame lowers the start alpha of every child emitter by 0.02 until the second
		// child's reaches zero; starting from 1 this takes 50 frames.
		while(BlowParticle.transform.GetChild(1).GetComponent<ParticleSystem>().startColor.a > 0)
		{
			for(int i = 0; i < BlowParticle.transform.childCount; i++)
			{
				BlowParticle.transform.GetChild(i).GetComponent<ParticleSystem>().startColor += new Color(0, 0, 0, -0.02f);
			}
			yield return 0;
		}
		BlowParticle.Stop();
	}
	
	IEnumerator SkillTime(){
		yield return new WaitForSeconds(times);
		character.SetNormalState();
		character.EndAccelerate(speed);
		
		rigidbody.useGravity = true;
		//	尾气
		Tuoweiarticle.Stop();
		transform.parent = null;	
		sprite.color = new Color(0, 0, 0, 0);
		disAppear.Play();
		StartCoroutine("Over");
	}
}
