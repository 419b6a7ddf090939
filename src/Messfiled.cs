/*
 * A thrown field object that falls under gravity, sticks to the ground it lands on, and then
 * applies the Messfiled effect once to each other character that enters it. Init reads its
 * lifetime from skillParam[1] and the effect duration from skillParam[2]. Fire resets the physics,
 * layer and hit list, and starts the lifetime timer. The object can be despawned by that timer, by
 * CauseDamage, or by falling below y -50, and isRetry makes sure only the first of these despawns
 * it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Messfiled : SkillManager {
    private float skillTime;
    private float lastTime;

    private bool isRetry;
    private bool isMessEnable;

    public tk2dSpriteAnimator messAnimation;
    public GameObject child_Collider;

    public List <Transform> EffectTransforms = new List<Transform> ();

    public override void Init (Transform owner, Transform target, List<string> skillParam, string extraParam) {
        base.Init (owner, target, skillParam, extraParam);
        if (skillParam.Count > 0) {
            // Both index 1 and index 2 must exist when the list is not empty. An empty list keeps
            // the values from the object's previous Init.
            lastTime = float.Parse (skillParam [1]);
            // The applied effect lasts one second longer than the listed time, so "0.5" gives 1.5
            // seconds.
            skillTime = float.Parse (skillParam [2]) + 1f;
        }
        isRetry = false;
    }

    public override void Fire () {
        base.Fire ();
        isRetry = false;
        CacheRigidbody.useGravity = true;
        CacheCollider.enabled = true;
        isMessEnable = false;
        CacheGameObject.layer = 12;
        CacheRigidbody.velocity = Vector3.zero;
        messAnimation.Play ();
        // Clearing the list lets a reused object affect characters it already hit during its
        // previous use.
        EffectTransforms.Clear ();
        StartCoroutine ("DestoryTime");
    }

    IEnumerator DestoryTime () {
        yield return new WaitForSeconds (lastTime);
        if (!isRetry) {
            isRetry = true;
            MonoSingleton <AssembleModel>.Instance.Despawn (CacheTransform, "prefabs");
        }
    }

    void OnCollisionEnter (Collision collision) {
        if (collision.gameObject.CompareTag ("earth")) {
            CacheRigidbody.velocity = Vector3.zero;
            CacheRigidbody.useGravity = false;
            CacheCollider.enabled = false;
            child_Collider.SetActive (true);
            isMessEnable = true;
            // Matching the ground's rotation and becoming its child makes the field stay on that
            // ground when the ground moves.
            CacheTransform.eulerAngles = collision.transform.eulerAngles;
            CacheTransform.parent = collision.transform;
            CacheGameObject.layer = 14;
        }
    }

    void OnTriggerEnter (Collider collision) {
        // The field only acts after it has landed (isMessEnable) and never on the caster.
        // CheckCharacter both records and filters each character, so a character is affected once
        // per Fire.
        if (collision.gameObject.CompareTag ("character") && collision.transform != conjure && isMessEnable && !CheckCharacter (collision.transform)) {
            collision.gameObject.GetComponent <Character> ().Heart_NetWorkDone (HeartStyle.Messfiled, skillTime, 0f, 0, collision.GetComponent<CharacterAttribute> ().dbid);
        }
    }

    bool CheckCharacter (Transform value) {
        if (EffectTransforms.IndexOf (value) == -1) {
            EffectTransforms.Add (value);
            return false;
        }
        return true;
    }

    public override void CauseDamage () {
        child_Collider.SetActive (false);
        if (!isRetry) {
            isRetry = true;
            MonoSingleton <AssembleModel>.Instance.Despawn (CacheTransform, "prefabs");
        }
    }

    void Update () {
        if (CacheTransform.position.y < -50 && !isRetry) {
            isRetry = true;
            MonoSingleton <AssembleModel>.Instance.Despawn (CacheTransform, "prefabs");
        }
    }
}
