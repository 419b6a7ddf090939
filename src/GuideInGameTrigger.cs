/*
 * Gives a character a trigger box. When the character enters a collider tagged gameGuide, it reads
 * a command from that collider's name split on '_', such as "AIJump_1_2", and forwards it to
 * GuideInGameCtrl.Instance. Dialog commands are taken only by the player; AIJump, GetSkill and
 * ReleasePet commands only by the character whose type number equals the first number.
 */
using UnityEngine;

public class GuideInGameTrigger : MonoBehaviour 
{
	public enum GuideCharacterType
	{
		Player = 0,
		AI1,
		AI2,
		AI3
	}

	private Rigidbody rig;
	private BoxCollider box;
	
	public GuideInGameTrigger.GuideCharacterType type;

	// Use this for initialization
	void Start () 
	{
		// A Rigidbody without gravity lets this box raise trigger events; the zeroed local
		// position and unit scale fit the box to its parent.
		this.rig = gameObject.AddComponent<Rigidbody>();
		this.rig.useGravity = false;
		
		this.box = gameObject.AddComponent<BoxCollider>();
		this.box.isTrigger = true;
		this.box.size = new Vector3(3,4,1);
		this.box.center = new Vector3(-0.2f,1,0);

		this.transform.localPosition = Vector3.zero;
		this.transform.localScale = Vector3.one;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("gameGuide")){
			string[] dolls = other.gameObject.name.Split('_');
			if(dolls.Length >= 2){
				if(dolls[0] == "Dialog")
				{  
					if(this.type == GuideCharacterType.Player){
						int index = int.Parse(dolls[1]);
						GuideInGameCtrl.Instance.Dialog(index);
						// Disabling the guide collider makes each command fire once.
						other.enabled = false;
					}
				}else if(dolls[0] == "AIJump"){
					int index = int.Parse(dolls[1]);
					int jumpType = int.Parse(dolls[2]);
					if(index == (int)this.type){
						GuideInGameCtrl.Instance.AIJump(index, jumpType);
						other.enabled = false;
					}
				}else if(dolls[0] == "GetSkill"){
					int index = int.Parse(dolls[1]);
					int skillID = int.Parse(dolls[2]);
					if(index == (int)this.type){
						GuideInGameCtrl.Instance.GetSkill(index,skillID);
						other.enabled = false;
					}
				}else if(dolls[0] == "ReleasePet"){
					int index = int.Parse(dolls[1]);
					if(index == (int)this.type){
						GuideInGameCtrl.Instance.ReleasePet(index);
						other.enabled = false;
					}
				}
			}
		}
	}
}
