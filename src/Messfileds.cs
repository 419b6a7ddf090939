/*
 * Casts the Messfiled skill by spawning Messfiled objects slightly left of and above the caster,
 * one per second, and then destroying itself. The count comes from skillParam[0] of the skill data
 * at the caster's second skill level, and the whole list is passed to each spawned object's Init.
 * The caster's DestoryEvent destroys this object early, and the handler is removed in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Messfileds : SkillManager {
    int level;
    int skillCount;

    void Start () {
        level = conjure.gameObject.GetComponent <CharacterAttribute> ().skillLevels [1];
        // Clamping the level to 1..50 keeps level - 1 between 0 and 49.
        level = Mathf.Clamp (level, 1, 50);
        skillParam = Singleton <LoadingResources>.Instance.skillData[SkillName.Messfiled].skilldata [level - 1].skillAttribute;
        skillCount = int.Parse (skillParam [0]);
        StartCoroutine (SpawnMessfiled (skillCount));
        if (conjure != null)
            CacheCharacter.DestoryEvent += new Character.DeathAfter (DestroyEvent);
    }

    void DestroyEvent () {
        Destroy (CacheGameObject);
    }

    void OnDestroy () {
        if (conjure != null)
            CacheCharacter.DestoryEvent -= new Character.DeathAfter (DestroyEvent);
    }

    IEnumerator SpawnMessfiled (int value) {
        while (value > 0) {
            Transform skill = MonoSingleton <AssembleModel>.Instance.Spawner ("Messfiled", conjure.position + new Vector3(-0.2f, 0.5f, 0f), Quaternion.identity);
            CacheCharacter.AnimOfReleseSkill (SkillName.Messfiled);
            SkillManager SM = skill.GetComponent <SkillManager> ();
            SM.Init (conjure, null, skillParam, null);
            SM.Fire ();
                                                  
            value--;

            yield return new WaitForSeconds (1f);
        }
        DestroyEvent ();
    }

}
