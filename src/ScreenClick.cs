/*
 * On each left click while time runs at normal scale, converts the pointer through the UI camera
 * and spawns two pooled rings 0.1 s apart at that x and y with z zero.
 */
using UnityEngine;
using System.Collections;

public class ScreenClick : MonoBehaviour {
	public ClickRing ClickRingPre;
	public Camera UICamera;
	private Vector3 clickPos;
	private Vector3 createPos = Vector3.zero;
	void Awake(){
		ClickRingPre.CreatePool();
	}
	void Update () {
		if (Input.GetMouseButtonDown(0) && Time.timeScale==1) {
			clickPos = UICamera.ScreenToWorldPoint(Input.mousePosition);
			StopCoroutine("CreateRing");
			StartCoroutine("CreateRing",clickPos);
		}
	}
	IEnumerator CreateRing(Vector3 Pos){
		createPos.x = Pos.x;
		createPos.y = Pos.y;
		ClickRingPre.Spawn(createPos);
		yield return new WaitForSeconds(0.1f);
		ClickRingPre.Spawn(createPos);
	}
}
