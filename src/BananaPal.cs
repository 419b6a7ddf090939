/*
 * Drives one thrown banana. OnEnable picks a launch velocity from the count and index that
 * BananaPals left in its static fields, spins the banana, and schedules Disappear after
 * BananaPals.BananaTime seconds. Touching an "earth" trigger stops it and probes the ground with
 * two downward rays: if both hit, it rests flat on that ground, otherwise it falls away through
 * Disappear. Disappear disables the collider, flings the banana back and destroys it two seconds
 * later.
 */
using UnityEngine;

public class BananaPal : SkillManager {



	private Vector3 Force;
	public tk2dSprite Banana;


	void OnEnable(){
		// Later bananas go farther and higher; for example, the third of three (CurrentNum 2) gets
		// (13,8,0). If Num is outside 1 to 3, Force stays at its default zero and the banana gets
		// no launch push.
		switch (BananaPals.Num) {
		case 1:
			Force=new Vector3(9f,6f,0);
			break;
		case 2:
			switch (BananaPals.CurrentNum) {
			case 0:
				Force=new Vector3(9f,6f,0);
				break;
			case 1:
				Force=new Vector3(11f,7f,0);
				break;
			}
			break;
		case 3:
			switch (BananaPals.CurrentNum) {
			case 0:
				Force=new Vector3(9f,6f,0);
				break;
			case 1:
				Force=new Vector3(11f,7f,0);
				break;
			case 2:
				Force=new Vector3(13f,8f,0);
				break;
			}
			break;
		}
		// VelocityChange adds Force straight to the velocity and ignores mass.
		rigidbody.AddForce (Force,ForceMode.VelocityChange);
		rigidbody.angularVelocity=new Vector3(0,0,-20);

		Invoke ("Disappear",BananaPals.BananaTime);
	}
	
	void OnDisable(){
		// Cancels the pending timed Disappear so it cannot run after the object is disabled.
		CancelInvoke("Disappear");
	}
	void OnTriggerEnter(Collider other){
		if(other.CompareTag("earth")){
			rigidbody.useGravity=false;
			rigidbody.velocity=Vector3.zero;
			rigidbody.angularVelocity=Vector3.zero;
			transform.SetLocalEulerAnglesZ(0);
			LayerMask layerMask=1<<9;
			Vector3 v=new Vector3(0.15f,0,0);
			// Both rays start 0.3 above and 0.15 to either side of the banana and reach 1 unit
			// down, so ground is needed under both ends.
			Ray ray1=new Ray(transform.position-v+new Vector3(0,0.3f,0),Vector3.down);
			Ray ray2=new Ray(transform.position+v+new Vector3(0,0.3f,0),Vector3.down);
			RaycastHit hit1,hit2;
			if(Physics.Raycast(ray1,out hit1,1f,layerMask) && hit1.collider.CompareTag("earth")
			   && Physics.Raycast(ray2,out hit2,1f,layerMask) && hit2.collider.CompareTag("earth")){
				// On flat ground the banana sits 0.07 above the hit point, and on tilted ground
				// 0.15; it then takes the ground's z rotation.
				if(other.transform.eulerAngles.z==0){
					transform.SetPositionY(hit1.point.y+0.07f);
				}else{
					transform.SetPositionY(hit1.point.y+0.15f);
				}
				transform.SetEulerAnglesZ(other.transform.eulerAngles.z);
			}else{
				Disappear();
				return;
			}
			Banana.spriteId=3;

		}
	}

	public void Disappear(){
		// The collider is disabled first so the falling banana cannot trigger OnTriggerEnter
		// again.
		GetComponent<Collider>().enabled=false;
		rigidbody.velocity=Vector3.zero;
		rigidbody.useGravity=true;
		rigidbody.angularVelocity=new Vector3(0,0,40);
		rigidbody.AddForce(new Vector3(-3,1,0),ForceMode.VelocityChange);
		Invoke("DestorySelf",2);
	}


	void DestorySelf(){
		Destroy(gameObject);
	}

}
