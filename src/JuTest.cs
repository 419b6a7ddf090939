/*
 * Runs in the editor too: a left click moves its BoxCollider center to z 20 and destroys the
 * object 0.03 seconds later.
 */
using UnityEngine;

[ExecuteInEditMode]
public class JuTest : MonoBehaviour {


	void OnEnable(){
	}
	void Update(){
		if(Input.GetMouseButtonDown(0)){
			GetComponent<BoxCollider>().center = new Vector3(0,0,20);
			Destroy(gameObject,0.03f);
		}
	}


	void OnTriggerExit(){
		Debug.LogWarning("1111");
	}

}
