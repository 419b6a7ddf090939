/*
 * Attaches a cudgel to the caster that follows the held-item position, stretches and shrinks its
 * sprite, and kills other characters it touches while the caster is sped up. Start reads the speed
 * and duration from the skill data at the caster's fourth skill level, then starts both the timer
 * and the acceleration. Over ends the skill, either when the timer fires or on the caster's
 * DestoryEvent. It detaches and drops the cudgel, restores the caster's state and speed, and
 * destroys the object one second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScalingCudgel : SkillManager {
	bool isover = false;
	float times;
	Character character;
	float speed;
	CharacterSpriteAnimationHelperLWF characterSpriteAnimationHelperLWF;
	tk2dSlicedSprite sprite;
	bool scalingEnable = false;
	int level;
    tk2dSpriteAnimator anim;
	Vector3 LocalPosition = new Vector3 (-0.2563f, -0.74f, 0.081f);

    void Start () {
		transform.parent = conjure;
        level = conjure.GetComponent<CharacterAttribute>().skillLevels[3];
        anim = transform.FindChild("tx").GetComponent <tk2dSpriteAnimator>();
        List <string> param = Singleton <LoadingResources>.Instance.skillData[SkillName.ScalingCudgel].skilldata [level - 1].skillAttribute;
		times = float.Parse (param [1]);
		speed = float.Parse (param [0]);
		character = conjure.GetComponent <Character> ();
		characterSpriteAnimationHelperLWF = conjure.GetComponent <CharacterSpriteAnimationHelperLWF> ();
		sprite = GetComponent <tk2dSlicedSprite> ();
		character.AnimOfReleseSkill (SkillName.BrutaImpact);
		character.StartAccelerate (speed);
		isover = false;
		transform.eulerAngles = new Vector3 (0, 0, -90);
		StartCoroutine ("SkillTime");
		character.DestoryEvent += new Character.DeathAfter (DestroyEvent);
        scalingEnable = false;
	}

	void Update () {
		if (!isover) {
			transform.localPosition = characterSpriteAnimationHelperLWF.GetHeldItemLocalPosition () + LocalPosition;
			if (scalingEnable) {
				// The height changes by 15 every frame between 120 and 200 and turns around at
				// each bound. For example, 195 grows to 210 and then starts shrinking.
				sprite.dimensions += new Vector2 (0, 15f);
				if (sprite.dimensions.y >= 200)
					scalingEnable = false;
			} else {
				sprite.dimensions -= new Vector2 (0, 15f);
				if (sprite.dimensions.y <= 120)
					scalingEnable = true;
			}
		}
	}

	void OnTriggerEnter (Collider collider) {
        if (collider.gameObject.CompareTag("character") && conjure != null && collider.transform != conjure) {
            collider.gameObject.GetComponent<Character>().DeathEvent(DeathStyle.Blowfly, conjure, SkillName.Glove, 0f, 0);
		}
	}

	void Over () {
		isover = true;
		sprite.dimensions -= new Vector2 (25, 150);
		// With the collider off, the falling cudgel no longer triggers kills.
		collider.enabled = false;
		rigidbody.useGravity = true;
		transform.parent = null;
        anim.Stop();
		iTween.RotateAdd (gameObject, iTween.Hash ("z", -90, "time", 1f, "easetype", iTween.EaseType.easeOutBack));

		character.SetNormalState ();
		character.EndAccelerate (speed);
		StartCoroutine ("OverGameobj");
	}

	void DestroyEvent () {
		Over ();
		// Stopping the timer keeps Over from running a second time, which would call EndAccelerate
		// twice.
		StopCoroutine ("SkillTime");
	}

	void OnDestroy () {
		character.DestoryEvent -= new Character.DeathAfter (DestroyEvent);
	}

	IEnumerator SkillTime () {
		yield return new WaitForSeconds (times);
		Over ();
	}

	IEnumerator OverGameobj () {
		yield return new WaitForSeconds (1f);
		Destroy (gameObject);
	}

}
