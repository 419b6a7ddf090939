/*
 * Spawns the banana skill. It attaches to the caster, reads the count (Data[0]) and lifetime
 * (Data[2]), plays the release animation, and then destroys itself.
 */
using UnityEngine;

public class BananaPals : SkillManager
{

	public static int Num;
	public static int CurrentNum;
	public static float BananaTime;
	private GameObject banana;

	void Start ()
	{
		transform.parent = conjure.transform;
		transform.localPosition = Vector3.zero;

		Name = SkillName.BananaPal;
		Num = int.Parse (Data [0]);
		BananaTime = float.Parse (Data [2]);
		CurrentNum = 0;
		CacheCharacter.AnimOfReleseSkill (Name);

		for (int i=0; i<Num; i++) {
			// CurrentNum is set before each Instantiate because each BananaPal reads it in
			// OnEnable, which runs during that call.
			CurrentNum=i;

			banana = Instantiate (Resources.Load ("Prefab/MonkeyKing/BananaPal/BananaPal")as GameObject, transform.position, Quaternion.identity) as GameObject;
			banana.GetComponent<SkillManager> ().conjure = conjure;
		}
		Destroy (gameObject);
	}
	
}
