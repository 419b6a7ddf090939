/*
 * Each time it is enabled, hides the shell for one frame, places it at local (188, -14), tweens it
 * 400 right and 80 up over 0.3 s, then recycles it.
 */
using UnityEngine;
using DG.Tweening;


using System.Collections;

public class TankShellEffect : MonoBehaviour {


	void OnEnable(){

		StartCoroutine(Move());
	}
	IEnumerator Move(){
		transform.renderer.enabled = false;
		yield return 1;
		transform.renderer.enabled = true;
		transform.localPosition = new Vector3(188f,-14f,0);
		Vector3 targetPos = transform.localPosition + new Vector3(400f,80f,0);
		Util_zh.DoTweenHandle(mITweenType.MoveTo,Ease.Linear,0.3f,targetPos,gameObject,true,0,RecycleSelf);
	}
	private void RecycleSelf(){
		this.Recycle ();
	}
}
