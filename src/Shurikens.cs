/*
 * Casts the Shuriken skill by spawning Shuriken projectiles at the caster, one per second, and
 * then destroying itself. The parameters come from the skill data at the caster's first skill
 * level capped at 40, or from a fixed two-entry list in guide mode. They are passed to each
 * projectile's Init. The caster's DestoryEvent destroys this object early, and the handler is
 * removed in OnDisable.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Shurikens : SkillManager {
	int level;
	int skillCount;
	
	void Start () {
        if (GlobalData.gameModeType != GameModeType.Guide)
        {
            level = Math.Min(40, conjure.gameObject.GetComponent<CharacterAttribute>().skillLevels[0]);
            skillParam = Singleton<LoadingResources>.Instance.skillData[SkillName.Shuriken].skilldata[level - 1].skillAttribute;
        }
        else
        {
            skillParam = new List<string>();
            skillParam.Add ("1");
            // Each Shuriken reads this second entry as its outbound distance.
            skillParam.Add ("26");
        }
        skillCount = int.Parse(skillParam[0]);
		StartCoroutine (SpawnSkill (skillCount));
		if (conjure != null)
			CacheCharacter.DestoryEvent += new Character.DeathAfter (DestroyEvent);
	}
	
	void DestroyEvent () {
		Destroy (CacheGameObject);
	}
	
	void OnDisable () {
		if (conjure != null)
			CacheCharacter.DestoryEvent -= new Character.DeathAfter (DestroyEvent);
	}
	
	IEnumerator SpawnSkill (int count) {
		while (count > 0) {
            Transform skill = MonoSingleton<AssembleModel>.Instance.Spawner("Shuriken", conjure.position, Quaternion.identity);
			CacheCharacter.AnimOfReleseSkill (SkillName.Shuriken);
            SkillManager SM = skill.GetComponent<SkillManager>();
            SM.Init(conjure, null, skillParam, null);
            SM.Fire();
			count--;
			yield return new WaitForSeconds (1f);
		}
		DestroyEvent ();
	}
}
