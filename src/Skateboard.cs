/*
 * Runs the skateboard skill on its caster. It reads speed, duration and shield count for the
 * caster's skill level, applies a speed buff, adds a shield buff when the count is above zero, and
 * keeps the board pinned to the caster's held-item position. The skill ends through Over, after
 * the duration or on the caster's StopSkillEvent, which calls the caster's SetNormalState. It can
 * also end on the caster's DestoryEvent, which removes the shield buff and stops the timer. Both
 * paths drop the board under gravity, turn it 90 degrees over one second and destroy it three
 * seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Skateboard : SkillManager
{

	private int level;
	private bool isOver;
    public ParticleSystem trailParticle;
	public ParticleSystem shieldParticle;
	private GameObject source;
	private string addSpeed;
	private float skillTime;
	private int shieldNum;

    private Vector3 LocalPosition = new Vector3(-0.52f, -1.03f, 0.1f);

	void Start ()
	{
        source = SoundManager.intance.Play3DAudioClip (ResourceLoading.GetInstance ().audioClip ["SpeedBoost"], this.transform.position,1f, false, 0);
		source.transform.parent = this.transform;
        CacheTransform.parent = conjure;
		if (GlobalData.gameModeType != GameModeType.Guide) {
			// Level is capped at 30 and used as a 1-based index, so level 30 reads skilldata[29].
			// Guide mode uses fixed values instead for speed, duration and shield count.
			level = Math.Min (30, conjure.GetComponent<CharacterAttribute> ().skillLevels [2]);
            skillParam = Singleton<LoadingResources>.Instance.skillData[SkillName.Skateboard].skilldata[level - 1].skillAttribute;
		} else {
			skillParam = new List<string> ();
			skillParam.Add ("3");
			skillParam.Add ("5");
			skillParam.Add ("1");
		}
		addSpeed = skillParam[0];
		skillTime = float.Parse (skillParam [1]);
		shieldNum = int.Parse (skillParam [2]);

        // With no shield, the particle is stopped and pushed to local z -15, the same way every
        // other path here hides particles.
        if (shieldNum == 0)
        {
            shieldParticle.Stop();
            shieldParticle.transform.SetLocalZ(-15);
        }
        else
        {
            CacheCharacter.mBuffMgr.AddBuff(CacheCharacter, BuffID.SHIELD, skillTime, shieldNum + "", ShieldSubEvent);
        }

		CacheCharacter.AnimOfReleseSkill (SkillName.Skateboard);
		CacheCharacter.mBuffMgr.AddBuff (CacheCharacter, BuffID.ADDSPEED, skillTime, addSpeed);

		isOver = false;
		StartCoroutine (SkillTime ());
		CacheCharacter.DestoryEvent += DestoryEvent;
		CacheCharacter.StopSkillEvent += StopSkill;
	}

    /// <summary>
    /// 十字架抵挡冰冻事件
    /// </summary>
	private void ShieldSubEvent()
	{
		// Zeroing shieldNum makes StopParticle and DestoryEvent skip their shield steps
		// afterwards.
		if (shieldNum > 0) 
        {
			shieldNum = 0;

			Transform emit = MonoSingleton<AssembleModel>.Instance.Spawner("PodunEffect", conjure.position, Quaternion.identity);
			emit.parent = conjure;
			emit.localPosition += new Vector3(5.4f, -8.3f, 0);
			shieldParticle.Stop ();
            shieldParticle.transform.SetLocalZ(-15);
		}
	}

	void Update () 
    {
		if (!isOver)
			CacheTransform.localPosition = CacheCharacterSpriteAnimationHelperLWF.GetHeldItemLocalPosition() + LocalPosition;
	}

	void StopParticle()
	{
		if (shieldNum > 0)
        {
			shieldParticle.Stop ();
            shieldParticle.transform.SetLocalZ(-15);
		}

        trailParticle.Stop();
        trailParticle.transform.SetLocalZ(-15);
	}

    void DestoryEvent()
    {
		if (shieldNum > 0)
        {
			CacheCharacter.mBuffMgr.RemoveBuffID(BuffID.SHIELD);
		}

        StopAllCoroutines();
        isOver = true;
		StopParticle ();
        CacheRigidbody.useGravity = true;
        CacheTransform.parent = null;
        iTween.RotateAdd(CacheGameObject, iTween.Hash("z", 90, "time", 1));
        Destroy(CacheGameObject, 3);
    }

    void OnDestroy()
    {
        if (conjure != null)
        {
            CacheCharacter.DestoryEvent -= DestoryEvent;
            CacheCharacter.StopSkillEvent -= StopSkill;
        }
    }

	IEnumerator SkillTime()
	{
		yield return new WaitForSeconds (skillTime);
		Over ();
	}

	void Over()
	{
        // isOver makes a second call, whether from the timer or from StopSkillEvent, do nothing,
        // and it also stops Update from re-pinning the detached board.
        if (!isOver)
        {
            StopParticle();
            CacheCharacter.SetNormalState();
            CacheRigidbody.useGravity = true;
            CacheTransform.parent = null;
            iTween.RotateAdd(CacheGameObject, iTween.Hash("z", 90, "time", 1));
            isOver = true;
            Destroy(CacheGameObject, 3);
        }
	}
	
	void StopSkill()
	{
		Over ();
	}
}
