/*
 * A straight-flying shot that moves right until it strikes a character or the ground, then returns
 * to the pool. OnEnable enables the collider and enters state 1. StateChange moves it to state 2
 * after 0.3 seconds, and a hit leads to state 3, which stops the shot and despawns it.
 */
using UnityEngine;
using System.Collections;

public class Laser : SkillManager
{
    private const int STATE_1 = 1;
    private const int STATE_2 = 2;
    private const int STATE_3 = 3;
    private int state;

    void OnEnable()
    {
        // Setting state 3 first makes the switch to state 1 run its entry step on each enable.
        state = STATE_3;
        gameObject.collider.enabled = true;
        SetDartState(STATE_1);
    }

	void Start () 
    {
        
	}
	
	void Update () {

    }

    private void Over()
    { 
        gameObject.collider.enabled = false;
        transform.eulerAngles = new Vector3(0, 180, 60);
        SetDartState(STATE_3);
    }


    #region 技能状态设置，切记所有的状态都需要放到此方法里进行设置，不允许在外部进行状态切换指令的添加

    IEnumerator StateChange()
    {
        yield return new WaitForSeconds(0.3f);
        SetDartState(STATE_2);
    }

    private void STATEONE()
    {
        rigidbody.velocity = new Vector3(15, 0, 0);
        rigidbody.useGravity = false;
        StartCoroutine("StateChange");
    }

    private void STATETWO()
    {
    }

    private void STATETHREE()
    {
        // Stopping StateChange keeps a pending 0.3 second timer from switching the state after
        // despawn.
        StopCoroutine("StateChange");
        rigidbody.useGravity = false;
        gameObject.collider.enabled = false;
        rigidbody.velocity = new Vector3(0, 0, 0);
        MonoSingleton<AssembleModel>.Instance.Despawn(transform, "prefabs");
    }
    
    private void SetDartState(int newState)
    {
        // Requests for the current state are ignored, so entering state 3 twice despawns only
        // once.
        if (state == newState)
        {
            return;
        }

        state = newState;

        switch (newState)
        {
            case STATE_1:
                STATEONE();
                break;
            case STATE_2:
                STATETWO();
                break;
            case STATE_3:
                STATETHREE();
                break;
        }
    }

    #endregion

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.CompareTag("earth"))
        {
            // Matches the shot's rotation to the ground's z angle before it is removed.
            transform.eulerAngles = new Vector3(0, 0, 0 + collider.transform.eulerAngles.z);
            gameObject.collider.enabled = false;
            SetDartState(STATE_3);
        }
        if (collider.gameObject.CompareTag("character") && collider.transform != conjure && conjure != null && collider.gameObject.GetComponent<Character>().GetIsNormalNoProtected())
        {
            collider.gameObject.GetComponent<Character>().Heart_NetWorkDone(HeartStyle.Electric, attribute_1,0, 0, 0);
            CharacterAttributeOfMainPlayer.instance.TriggerNonKillEvent(conjure, collider.transform);
            Over();
        }
    }
}
