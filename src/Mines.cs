/*
 * Casts the Mine skill by spawning Mine objects just below and behind the caster, one per second,
 * and then destroying itself. The count and a time value come from the skill data at the caster's
 * second skill level, looked up under SkillName.Electrode. The caster's DestoryEvent destroys this
 * object early.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Mines : SkillManager {
	int level;
	GameObject target;
	int ballCount;
	float skilledTime;

	void Start () {
        level = conjure.gameObject.GetComponent <CharacterAttribute>().skillLevels [1];
        // The level is used as level - 1 without clamping, so it must be at least 1.
        skillParam = Singleton <LoadingResources>.Instance.skillData[SkillName.Electrode].skilldata [level - 1].skillAttribute;
		ballCount = int.Parse (skillParam [0]);
		skilledTime = float.Parse (skillParam [1]);
		StartCoroutine ("MineMuch", ballCount);
		conjure.GetComponent <Character>().DestoryEvent += new Character.DeathAfter (DestroyEvent);
	}

	void DestroyEvent () {
		Destroy (gameObject);
	}

	void OnDestroy () {
		conjure.GetComponent <Character>().DestoryEvent -= new Character.DeathAfter (DestroyEvent);
	}

	IEnumerator MineMuch (int value) {
		while (value > 0) {
            Transform skill = MonoSingleton<AssembleModel>.Instance.Spawner("Mine", conjure.position + new Vector3(-0.2f, -0.1f, 0.1f), Quaternion.identity);
			conjure.gameObject.GetComponent <Character> ().AnimOfReleseSkill (SkillName.Mine);
            SkillManager SM = skill.GetComponent<SkillManager>();
            SM.Init(conjure, null, skillParam, null);
            SM.Fire();
            value--;
			yield return new WaitForSeconds (1f);
		}
		DestroyEvent ();
	}
}
