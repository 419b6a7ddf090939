/*
 * Cloud-riding speed skill placed under the caster. After 0.4 seconds Appear grows the cloud,
 * enables its collider, starts the trail, adds a speed buff of Data[0] for Data[1] seconds and
 * plays the Skateboard animation, then calls Disappear. DestoryEvent and StopSkillEvent also call
 * Disappear, which spawns the vanish effect, resets the character to its normal state and destroys
 * the object.
 */
using UnityEngine;
using System.Collections;

public class Jindowin : SkillManager
{

	public ParticleSystem Trail;
	public GameObject Cloud;
	private string AddSpeed;
	private float SkillTime;

	void Start ()
	{
		CacheCharacter.DestoryEvent += Disappear;

		Name = SkillName.Jindowin;
		transform.parent = conjure;
		transform.localPosition = new Vector3 (-1.44f, -0.74f, 0);
		AddSpeed = Data [0];
		SkillTime = float.Parse (Data [1]);
		// Started by name so that StopCoroutine("Appear") in OnDisable can stop it.
		StartCoroutine ("Appear");
		CacheCharacter.StopSkillEvent += Disappear;
	}

	void OnDisable(){
		CacheCharacter.DestoryEvent -= Disappear;
		CacheCharacter.StopSkillEvent -= Disappear;
		StopCoroutine ("Appear");
	}


	IEnumerator Appear ()
	{
		yield return new WaitForSeconds (0.4f);
		iTween.ScaleTo (Cloud, iTween.Hash (
						"scale", Vector3.one,
						"time", 0.15f,
						"islocal", true,
						"easetype", iTween.EaseType.easeOutBack));
		collider.enabled = true;

		Trail.Play ();

		CacheCharacter.mBuffMgr.AddBuff (CacheCharacter, BuffID.ADDSPEED, SkillTime, AddSpeed);

		CacheCharacter.AnimOfReleseSkill (SkillName.Skateboard);

		yield return new WaitForSeconds (SkillTime);
		Disappear ();

	}


	void Disappear ()
	{
		Instantiate (Resources.Load ("Effect/Cloud_Disappear") as GameObject, transform.position, Quaternion.identity);
		CacheCharacter.SetNormalState ();
		Destroy (gameObject);
	}

}
