/*
 * Spawns a burst of projectiles from its caster, one per second, and picks the prefab by this
 * object's clone name: Darts, Bricks, or Ball for any other name. Each shot is parented to the
 * caster so that the projectile's own Start can read the caster back. The spawner destroys itself
 * when the count reaches zero or when the caster raises DestoryEvent.
 */
using UnityEngine;
using System.Collections;

public class Darts : MonoBehaviour {
	
	GameObject target;
	Transform conjure;
	int times;

	void OnEnable()
	{

	}

	void Start ()
	{
		conjure = transform.parent;
		transform.parent = null;
		if (transform.name == "Darts(Clone)") {
			target = Resources.Load("SkillLittle/Dart") as GameObject;
		}else if(transform.name == "Bricks(Clone)")
		{
			target = Resources.Load("SkillLittle/Brick") as GameObject;
		}else
		{
			target = Resources.Load("SkillLittle/Ball") as GameObject;
		}
		StartCoroutine ("DartsMuch" , times);
        conjure.GetComponent<Character>().DestoryEvent += DestroyEvent;
	}

	void Update () 
    {

    }

    void DestroyEvent()
    {
        Destroy(gameObject);
    }

    void OnDisable()
    {
        conjure.GetComponent<Character>().DestoryEvent -= DestroyEvent;
    }

	/// <summary>
	/// Each call spawns one shot and starts a fresh coroutine with num minus one. For num 3, shots
	/// leave at 0, 1 and 2 seconds, and the spawner is destroyed at 3 seconds.
	/// </summary>
	IEnumerator DartsMuch(int num)
	{
		if (num > 0) 
		{
			GameObject skill = Instantiate (target, conjure.position, Quaternion.identity) as GameObject;
            conjure.gameObject.GetComponent<Character>().AnimOfReleseSkill(SkillName.Dart);
			skill.transform.parent = conjure;
			num--;
			yield return new WaitForSeconds(1f);
			StartCoroutine("DartsMuch" , num);
		}
		else 
		{
			Destroy(this.gameObject);
			StopCoroutine("DartsMuch");
		}
	}
}
