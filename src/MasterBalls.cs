/*
 * Casts the MasterBall skill by spawning a number of MasterBall objects at the caster, one per
 * second, and then destroying itself. Start reads the count, distance and time from the skill data
 * for the caster's level, or uses fixed values in guide mode, and then starts the spawn coroutine.
 * Each spawned object gets the same parameter list through Init before Fire is called. The
 * caster's DestoryEvent is hooked so this object is also destroyed when the caster goes away, and
 * it is unhooked in OnDisable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MasterBalls : SkillManager {
    int level;
    GameObject target;
    int skillCount;
    float skillDistance;
    float skillTime;

    void Start () {
        if (GlobalData.gameModeType != GameModeType.Guide) {
            // The level is capped at 30 and then used as level - 1 to index skilldata, so it must
            // be at least 1.
            level = System.Math.Min (30, conjure.gameObject.GetComponent <CharacterAttribute> ().skillLevels [0]);
            skillParam = Singleton <LoadingResources>.Instance.skillData[SkillName.MasterBall].skilldata [level - 1].skillAttribute;
        } else {
            skillParam = new List<string > ();
            skillParam.Add ("1");
            skillParam.Add ("2");
            skillParam.Add ("0.5");
        }
        skillCount = int.Parse (skillParam [0]);
        skillDistance = float.Parse (skillParam [1]);
        skillTime = float.Parse (skillParam [2]);
        
        StartCoroutine (SpawnSkill (skillCount));
        CacheCharacter.DestoryEvent += new Character.DeathAfter (DestroyEvent);

    }

    void DestroyEvent () {
        Destroy (CacheGameObject);
    }

    void OnDisable () {
        if (conjure != null)
            CacheCharacter.DestoryEvent -= new Character.DeathAfter (DestroyEvent);
    }

    IEnumerator SpawnSkill (int num) {
        while (num > 0) {
            Transform skill = MonoSingleton <AssembleModel>.Instance.Spawner ("MasterBall", conjure.position, Quaternion.identity);
            CacheCharacter.AnimOfReleseSkill (SkillName.MasterBall);
            SkillManager SM = skill.GetComponent <SkillManager> ();
            SM.Init (conjure, null, skillParam, null);
            SM.Fire ();
            num--;
            yield return new WaitForSeconds (1f);
        }
        DestroyEvent ();
    }
}
