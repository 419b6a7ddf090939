/*
 * Drives a thrown projectile through three states: state 1 flies at a fixed velocity without
 * gravity, state 2 turns gravity on 0.3 seconds later, and state 3 freezes it in place. Start
 * reads the object's parent as the caster and then detaches it, so whatever spawns the dart must
 * parent it to the caster first. Update spins it 20 degrees a frame in the first two states.
 * Touching ground moves it to state 3. Touching another character calls that character's
 * DeathEvent, and only when the call returns true does the dart switch sprite, freeze and destroy
 * itself two seconds later.
 */
using UnityEngine;
using System.Collections;

public class Dart : MonoBehaviour
{
    #region Atribute
	private const int STATE_1 = 1;
	private const int STATE_2 = 2;
	private const int STATE_3 = 3;

    private Vector3 EulerAngles = new Vector3(0f, 0f, 20f);
    

	int state;
	public Transform conjure;
	tk2dSprite axe;
    #endregion

	void Start ()
    {
		conjure = transform.parent;
		transform.parent = null;
		axe = transform.GetComponent<tk2dSprite> ();
		SetDartState (STATE_1);
	}

	// Update is called once per frame
	void Update () 
    {
		if (state == STATE_1 || state == STATE_2)
        {
			transform.eulerAngles += EulerAngles;
		}
	}

    void Over()
	{
		axe.SetSprite ("斧头落地");
		// Destroy takes effect at the end of the frame, so STATETHREE, reached through
		// SetDartState below, can still zero the rigidbody's velocity in this frame.
		Destroy(gameObject.rigidbody);
		transform.eulerAngles = new Vector3(0f,180f,60f);
		SetDartState (STATE_3);
	}
	
    IEnumerator StateChange()
	{
		yield return new WaitForSeconds(0.3f);
		SetDartState (STATE_2);
	}

    void STATEONE()
	{
		rigidbody.velocity = new Vector3 (12f, 1.5f, 0f);
		transform.position += new Vector3(-0.2f, 0.5f, 0f);
		rigidbody.useGravity = false;
		StartCoroutine("StateChange");
	}
	
	void STATETWO()
	{
		rigidbody.useGravity = true;
	}
			
	void STATETHREE()
	{
		StopCoroutine("StateChange");
		rigidbody.useGravity = false;
		gameObject.collider.enabled = false;
		rigidbody.velocity = new Vector3 (0f, 0f, 0f);
	}

    void SetDartState(int newState)
	{
		// A request for the state already held returns early, so each state's setup runs once per
		// entry.
		if (state == newState)return;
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

	void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.CompareTag("earth"))
		{
			transform.eulerAngles = new Vector3 (0f, 0f, 0f + collider.transform.eulerAngles.z);
			Destroy(gameObject.rigidbody);
			SetDartState(STATE_3);
		}
		
		if(collider.gameObject.CompareTag("character") && collider.transform != conjure)
		{
            if (collider.gameObject.GetComponent<Character>().DeathEvent(DeathStyle.Hit, conjure, SkillName.Dart, transform))
            {
                Over();
                StartCoroutine("ExitDestroy");
            }
		}
	}

    IEnumerator ExitDestroy()
    {
        yield return new WaitForSeconds(2);
        Destroy(gameObject);
    }
}
