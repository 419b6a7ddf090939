/*
 * Holds the race-phase events and runs the start countdown. OnReadyRun raises HandOpen and
 * ReadyRun, plays the time font, shows the sign and, after three beeps, raises StartRun. OnEnd,
 * OnForceToEnd and TriggerDeath forward to their events, and Awake sets the static intance.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour {
	public delegate void GameEvent();
	public delegate void CharacterEvent (Transform value, Vector3 distance, float range, DeathStyle deathStyle, SkillName skillName);
	public event GameEvent StartRun;
	public event GameEvent EndRun;
	public event GameEvent ForceToEnd;
	public event GameEvent ReadyRun;
	public event GameEvent HandOpen;
	public event CharacterEvent DeathSelf;
	public static GameManager intance;
	public GameObject sign;
	public LWFPlayerAnimatedSprite timeFont;
	public GameObject mainCamera;
	public CharacterRagdoll[] characterRagdoll;

	void Awake() {
		intance=this;
		iTween.MoveAdd(this.gameObject, iTween.Hash("x",1,"time",0.1f));
	}

	public void Setup () {
	
	}

	void Start () {
		if(timeFont!=null && sign!=null){
			timeFont.Stop();
			sign.SetActive(false);
		}
	}

	void TriggerReadyRun ()
	{
		if (ReadyRun != null) {
			ReadyRun();
		}
		StartCoroutine("WaitStart");


		if(timeFont!=null){
			timeFont.transform.position=Vector3.zero+new Vector3(0,1,0);
			timeFont.Play();
			Invoke("OnGO",0.02f);
		}
	}

	void OnGO(){
		sign.SetActive(true);
	}

	public void OnReadyRun ()
	{	
		if (HandOpen != null) {
			HandOpen();
		}
		TriggerReadyRun ();
	}

	public void OnEnd () {	
		// The sign is shown only when EndRun has subscribers.
		if (EndRun != null) {
			EndRun();			
			sign.SetActive(true);
		}
	}

	public void OnForceToEnd () {	
		if (ForceToEnd != null) {
			ForceToEnd();			
			sign.SetActive(true);
		}
	}

	public void TriggerDeath (Transform value, Vector3 distance, float range, DeathStyle deathStyle, SkillName skillName) {
		if (DeathSelf != null) {
			DeathSelf (value, distance, range, deathStyle, skillName);
		}
	}
	// Avoid the player car to move before "Ready"
	private IEnumerator WaitStart(){
		// Three beeps, each with 0.2 s before it and 0.76 s after it, then a final 0.2 s: 3 × 0.96
		// + 0.2 = 3.08 s before StartRun is raised.
		int i = 3;
		while (i > 0) {
			i--;
			yield return new WaitForSeconds(0.2f);
			SoundManager.intance.Play2DAudioClip(ResourceLoading.GetInstance().audioClip["BeepSound"], 0.7f, false);
			yield return new WaitForSeconds(0.76f);
		}

		yield return new WaitForSeconds(0.2f);

		// StartRun is invoked without a null check, so it needs at least one subscriber by this
		// point. Destroying timeFont removes only that component.
		StartRun ();
		if(timeFont!=null){
			Destroy( timeFont );
		}
	}

	void Updata(){
		if(Input.GetKey (KeyCode.Home)){
			Application.Quit();
		}
	}

	public void GameStart () {
		// Raises StartRun at once, skipping the countdown.
		StartRun ();
	}
}
