/*
 * Drives a thrown spear with the same three states as the dart, but as a SkillManager: state 1
 * launches it at (15, 2) without gravity, state 2 adds gravity after 0.35 seconds, and state 3
 * stops it. While flying it points along its velocity, and it damages any character it touches
 * other than the caster. When it reaches the ground it spawns a star effect and destroys itself.
 * Start registers the object in CharacterMessage's skill library under a new id, which is passed
 * with each hit.
 */
using UnityEngine;
using System.Collections;

public class Spear : SkillManager
{
	private const int STATE_1 = 1;
	private const int STATE_2 = 2;
	private const int STATE_3 = 3;
	private Vector3 EulerAngles = new Vector3(0f,0f,30f);
	private GameObject sound;
	
	int state;
	bool isRetry;
	int countTurn = 0;
	int OnlyID;

	void Awake()
	{
		countTurn = 0;
	}

	// Use this for initialization
	void Start () {
		isRetry = false;
		countTurn ++;
		gameObject.collider.enabled = true;
		// state is set to 3 first so that SetDartState cannot return early and always runs the
		// state 1 setup.
		state = 3;
		gameObject.layer = 14;
		SetDartState(STATE_1);
		conjure.gameObject.GetComponent<Character>().AnimOfReleseSkill(SkillName.Dart);

        OnlyID = CharacterMessage.intance.skillLibrary.Count + 1;
        CharacterMessage.intance.skillLibrary.Add(OnlyID, this.gameObject);
	}
	
	// Update is called once per frame
	void Update () 
	{
        if (state == 1 || state == 2)
        {
            // The angle is atan(vy / vx) in degrees; for the launch velocity (15, 2) it is about
            // 7.6 degrees.
            transform.eulerAngles = new Vector3(0f, 0f, Mathf.Atan(rigidbody.velocity.y / rigidbody.velocity.x) * Mathf.Rad2Deg);
        }
	}
	
	void Over()
	{
		SetDartState(STATE_3);
	}
	
	IEnumerator StateChange()
	{
		yield return new WaitForSeconds(0.35f);
		SetDartState(STATE_2);
	}
	
	void STATEONE()
	{
		rigidbody.velocity = new Vector3 (15f, 2f, 0f);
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
		gameObject.layer = 11;
		rigidbody.velocity = new Vector3 (0f, 0f, 0f);
        // Unity cannot start a coroutine on an inactive object, so Trembling runs only while the
        // spear is active.
        if (gameObject.activeSelf)
        {
            StartCoroutine("Trembling");
        }
	}
	
	void SetDartState(int newState)
	{
		if (state == newState)return;
		state = newState;
		switch (newState) {
		case STATE_1:
			STATEONE (); 
			break;
		case STATE_2:
			STATETWO (); 
			break;
		case STATE_3:
			STATETHREE (); 
			break;
		}
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.CompareTag("earth") && isRetry == false)
		{
			Destroy(sound);
			Instantiate( PrefabNeeds.prefab["WhiteStar"], transform.position, Quaternion.identity);
			StopCoroutine ("StateChange");
			rigidbody.useGravity = false;
			gameObject.collider.enabled = false;
			rigidbody.velocity = new Vector3(0f,0f,0f);
			// isRetry marks the spear as finished, so neither this branch nor Trembling destroys
			// it a second time.
			isRetry = true;
			Destroy (this.gameObject);
		}
		
		if(collider.gameObject.CompareTag("character") && conjure != null && collider.transform != conjure)
		{
			collider.gameObject.GetComponent<Character>().DeathEvent(DeathStyle.Physical, conjure, SkillName.Ball, 0, OnlyID);
		}
	}
	
	public override void CauseDamage ()
	{
	}
	
	
	IEnumerator Trembling()
	{
		yield return new WaitForSeconds(0.5f);
		gameObject.GetComponent<BoxCollider>().center += new Vector3 (0f, 0.68f, 0f);
		iTween.ShakeRotation(gameObject, iTween.Hash("z", 20f, "time", 1, "easetype", iTween.EaseType.linear));
		
		// The two waits add up to attribute_1 seconds. With attribute_1 = 3, the star appears 2.5
		// seconds after the shake starts, which is 3 seconds after state 3 begins.
		yield return new WaitForSeconds((float)attribute_1-0.5f);
		Instantiate(Resources.Load("Effect/WhiteStar") as GameObject , transform.position, Quaternion.identity);
		
		if (isRetry == false) {
			isRetry = true;
			gameObject.GetComponent<BoxCollider>().center -= new Vector3 (0f, 0.68f, 0f);
			Destroy (this.gameObject);
		}		
	}
}
