/*
 * Homing projectile skill. Start plays a sound, finds a target behind the caster, marks that
 * target with a Target prefab if it is a player, moves to the caster, and registers itself in
 * skillLibrary under a new id. Each physics step it moves at speed 15 until it has gone Data[0]
 * along x. Touching another character sends DeathEvent with that id. Running out of distance, or a
 * CauseDamage call, ends it with an explosion.
 */
using UnityEngine;

public class ChiWave : SkillManager {


	private Vector3 StartPos;

	private Transform target;

	private int OnlyID;
	private float DisappearDistance;
	GameObject source;
	private GameObject t;

	void Start(){
		source = SoundManager.intance.Play3DAudioClip (ResourceLoading.GetInstance ().audioClip ["Wave"], transform.position, 1, false, 0);
		source.transform.parent=transform;

		Name = SkillName.ChiWave;
		target = CharacterMessage.intance.GetBehindTarget (conjure, 1);
		if (target != null && target.GetComponent<Character> ().isPlayer) {
			t=Instantiate(Resources.Load("Prefab/Target")as GameObject,transform.position,Quaternion.identity) as GameObject;
			t.transform.parent=target;
			t.transform.localPosition=Vector3.zero;
		}

		transform.position =conjure.position;

		StartPos = transform.position;
		DisappearDistance = float.Parse (Data [0]);

		// The speed buff is added only when its duration, Data[2], is nonzero; Data[1] is passed
		// as its value.
		if (float.Parse (Data [2]) != 0) {
			CacheCharacter.mBuffMgr.AddBuff (CacheCharacter, BuffID.ADDSPEED, float.Parse (Data [2]), Data [1]);
		}

		CacheCharacter.AnimOfReleseSkill (Name);
		// The id is the library count plus one; with 4 entries, for example, the id is 5.
		OnlyID=CharacterMessage.intance.skillLibrary.Count+1;
		CharacterMessage.intance.skillLibrary.Add(OnlyID,gameObject);
	}
	


	private float CurrentDistance{
		// Only x progress counts, so up or down homing does not use up distance, and moving left
		// makes the value negative.
		get{return transform.position.x-StartPos.x;}
	}


	private Vector3 Direction{
		get{if(target!=null){
				// Homing lasts only while the wave is left of the target; once it passes target.x,
				// it flies straight right.
				if(transform.position.x<target.position.x){
					return (target.position-transform.position).normalized;
				}
			}
			return Vector3.right;
		}
	}
	private void FixedUpdate(){
		if (CurrentDistance < DisappearDistance) {
			CacheRigidbody.velocity=Direction*15;
			CacheTransform.SetLocalEulerAnglesZ(MyFunction.Angle180(Direction));
		} else {
			Disappear();
		}
	}







	void OnTriggerEnter (Collider collision)
	{

		if (collision.gameObject.tag == "character" && collision.transform != conjure) {
			collision.gameObject.GetComponent<Character> ().DeathEvent (DeathStyle.Boom, conjure, SkillName.ChiWave,0,OnlyID);
		}
	}


	public override void CauseDamage ()
	{
		Disappear();
	}


	void Disappear(){
		Destroy(t);
		Instantiate(Resources.Load("Effect/Missile_Explode")as GameObject,transform.position,Quaternion.identity);
		SoundManager.intance.Play3DAudioClip (ResourceLoading.GetInstance ().audioClip ["Boom_2"], transform.position, 1, false, 0);
		Destroy (gameObject);
	}
}
