/*
 * A pooled land mine that falls at a capped speed, sticks to the ground it hits, and then kills
 * any character other than its caster who enters it. OnEnable resets the mine each time it is
 * reused and registers it in CharacterMessage.intance.skillLibrary under an ID, which is later
 * passed to DeathEvent. Landing turns off the main collider and turns on the child "Collider",
 * which together with isBoomEnable arms the mine. CauseDamage plays the explosion and despawns it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Mine : SkillManager {
	Vector3 Velocity = new Vector3 (0, -8, 0);
    tk2dSpriteAnimator anim;
    bool isBoomEnable = false;
    bool isRetry;
    int OnlyID;

	void Awake () {
		anim = GetComponent <tk2dSpriteAnimator>();
	}

    void OnEnable () {
        isRetry = false;
        isBoomEnable = false;
		gameObject.layer = 12;
        rigidbody.useGravity = true;
        collider.enabled = true;
        rigidbody.velocity = Vector3.zero;
        transform.eulerAngles = Vector3.zero;
        anim.Play ("Mine");
        transform.FindChild("Collider").gameObject.SetActive(false);
        //ID添加
        OnlyID = CharacterMessage.intance.skillLibrary.Count + 1;
        CharacterMessage.intance.skillLibrary.Add(OnlyID, this.gameObject);
    }

    void Start () {
    }

    void Update () {
        // Once the mine falls faster than 8 units a second, gravity is switched off and the
        // velocity is held at 8 downward.
        if (rigidbody.velocity.y < -8) {
            rigidbody.useGravity = false;
            rigidbody.velocity = Velocity;
        }
        // Falling below y -50 despawns the mine. isRetry stops the despawn from running again on
        // later frames.
        if (transform.position.y < -50 && !isRetry) {
            isRetry = true;
            MonoSingleton <AssembleModel>.Instance.Despawn (transform, "prefabs");
        }
	}

	void OnCollisionEnter (Collision collision) {
		if (collision.gameObject.CompareTag ("earth")) {
            rigidbody.velocity = Vector3.zero;
			rigidbody.useGravity = false;
            collider.enabled = false;
            transform.FindChild("Collider").gameObject.SetActive(true);
            transform.eulerAngles = collision.transform.eulerAngles;
            transform.parent = collision.transform;
            isBoomEnable = true;
            gameObject.layer = 14;
            SoundManager.intance.Play3DAudioClip (ResourceLoading.GetInstance().audioClip ["LandMineDrop"], transform.position, 1f, false, 0f).transform.parent = transform;
        }
	}

	void OnTriggerEnter (Collider collision) {
		if (collision.gameObject.CompareTag ("character") && collision.transform != conjure && isBoomEnable) {
            // With no caster, only a character whose characterID is 1 is killed. With a caster,
            // any other character is killed.
            if (conjure == null) {
                if (collision.GetComponent<CharacterAttribute>().characterID == 1) collision.GetComponent <Character> ().DeathEvent (DeathStyle.Mine, conjure, SkillName.Mine, 0f, OnlyID);
            } else {
                collision.GetComponent <Character> ().DeathEvent (DeathStyle.Mine, conjure, SkillName.Mine, 0f, OnlyID);
            }
		}
	}
	
	public override void CauseDamage () {
        transform.FindChild("Collider").gameObject.SetActive(false);
        SoundManager.intance.Play3DAudioClip (ResourceLoading.GetInstance().audioClip ["Boom_1"], transform.position);
        UnityEngine.Object.Instantiate (Resources.Load ("Effect/Mine_Explode") as GameObject, transform.position + new Vector3 (0, 0, -0.5f), Quaternion.identity);
        MonoSingleton <AssembleModel>.Instance.Despawn (transform, "prefabs");
    }

    public bool Check (Transform value)
    {
        if (value == conjure)
            return false;
        return true;
    }
    /// <summary>
    /// Over returns true only when the mine is armed and the given transform is not the caster.
    /// Check only tests for the caster.
    /// </summary>
    public bool Over (Transform value) {
        if (isBoomEnable && value != conjure) {
            return true;
        }
        return false;
    }

    IEnumerator DestoryTime () {
        yield return new WaitForSeconds (1f);
        if (!isRetry) {
            isRetry = true;
            MonoSingleton <AssembleModel>.Instance.Despawn (transform, "prefabs");
        }
    }
}
