/*
 * A projectile that flies right from the caster and, after 0.2 seconds, steers toward the
 * character returned by CharacterMessage.intance.GetRankTarget(0). It applies the Silentmagic
 * effect to each other character it touches. Tracking stops when the projectile reaches the
 * target's x or when there is no usable target, and this starts Over: the projectile flies right
 * and rotates, stops after three seconds, and is destroyed one second later. Hitting the tracked
 * target instead moves the projectile to z -15 and destroys it one second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Silentmagic : SkillManager {

    int level;
    bool isTrack;
    bool isOver;
    Vector3 moveDirection;
    Transform target;
    public Transform silent;

    void Start () {
        level = conjure.gameObject.GetComponent <CharacterAttribute> ().skillLevels [3];
        // Clamping the level to 1..40 keeps level - 1 between 0 and 39. The same level is also
        // passed as the effect value on a hit.
        level = Mathf.Clamp (level, 1, 40);
        skillParam = Singleton <LoadingResources>.Instance.skillData[SkillName.Silentmagic].skilldata [level - 1].skillAttribute;
        CacheTransform.position = conjure.position + new Vector3 (0.4f, 0.1f, 0f);
        isOver = false;
        CacheCharacter.AnimOfReleseSkill (SkillName.Silentmagic);
        moveDirection = Vector3.right;
        Invoke ("StartTrack", 0.2f);
    }

    void StartTrack () {
        isTrack = true;
        target = null;
    }

    void Update () {
        if (!isOver) {
            CacheTransform.Translate (moveDirection * 12f * Time.deltaTime);
        }
        // The target is looked up again every frame, so the projectile follows whichever character
        // ranks first at that moment.
        if (isTrack) {
            target = GetTarget (conjure);
            if (target != null) {
                moveDirection = Vector3.Normalize (target.position - CacheTransform.position);
                if (CacheTransform.position.x >= target.position.x && isTrack) {
                    isTrack = false;
                    StartCoroutine ("Over");
                }
            }
        }
    }

    void OnTriggerEnter (Collider collision) {
        if (collision.gameObject.CompareTag ("character") && conjure != null && collision.transform != conjure) {
            collision.gameObject.GetComponent <Character> ().Heart_NetWorkDone (HeartStyle.Silentmagic, level, 0f, 0, collision.GetComponent<CharacterAttribute> ().dbid);
            if (target == collision.transform) {
                Invoke ("OnDisappear", 0.2f);
            }
        }
    }

    public Transform GetTarget (Transform value) {
        Transform obj = CharacterMessage.intance.GetRankTarget(0);

        // If the caster is the one ranked first, it counts as no target and tracking ends.
        if (obj == null || obj == conjure) {
            StartCoroutine("Over");
            isTrack = false;
            return null;
        }
        return obj;
    }

    IEnumerator Over () {
        moveDirection = Vector3.right;
        iTween.RotateTo (CacheGameObject, iTween.Hash ("z", 30, "time", 1, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds (3f);
        OnLast ();
    }

    void OnLast () {
        isOver = true;
        CacheCollider.enabled = false;
        Destroy (CacheGameObject, 1f);
    }

    void OnDisappear () {
        Util_zh.SetLocalZ (CacheTransform, -15f);
        isOver = true;
        CacheCollider.enabled = false;
        Destroy (CacheGameObject, 1f);
    }

}
