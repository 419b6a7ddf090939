/*
 * Falling cudgel skill. Start drops it at 15 units per second. On hitting "earth" it stops,
 * parents itself to the ground, tilts the ReduceSpeed area to match, settles 0.8 above the ray
 * hit, and runs Explode. If it falls below local y -20 instead, it is destroyed along with
 * TargetPos.
 */
using UnityEngine;
using System.Collections;

public class KeyStand : SkillManager
{

	public GameObject Ex;
	public GameObject ks;
	public GameObject ReduceSpeed;
	public GameObject EF;
	public string subSpeed;
	public System.Action DestoryCallBack;
	void Start ()
	{
		rigidbody.velocity = new Vector3 (0, -15, 0);

		subSpeed = Data [2];
		
	}

	public void SetDestoryCallBack (System.Action callback)
	{
		DestoryCallBack += callback;
	}

	/// <summary>
	/// Returns false only for the caster's own transform.
	/// </summary>
	public bool Check (Transform value)
	{
		if (value == conjure) {

			return false;
		}
		return true;
	}

	void Update ()
	{
		
		if (transform.localPosition.y <= -20) {

			Destroy (TargetPos);
			
			Destroy (gameObject);
		}
	}

	void OnCollisionEnter (Collision collision)
	{
		if (collision.gameObject.CompareTag ("earth")) {
			rigidbody.velocity = Vector3.zero;
			// Parenting to the ground makes the cudgel follow that ground if it moves.
			transform.parent = collision.transform;
			ReduceSpeed.transform.SetEulerAnglesZ (collision.transform.eulerAngles.z);

			LayerMask layerMask = 1 << 9;
			Ray ray = new Ray (transform.position + new Vector3 (0, 0.3f, 0), Vector3.down);
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit, 1f, layerMask) && hit.collider.CompareTag ("earth")) {
				if (collision.transform.eulerAngles.z == 0) {
					transform.SetPositionY (hit.point.y + 0.8f);
				} else {
					transform.SetPositionY (hit.point.y + 0.8f);
				}
			}

		


			StartCoroutine (Explode ());
		}

	}


	IEnumerator Explode ()
	{
		Destroy (TargetPos);
		ks.SetActive (true);
		renderer.enabled = false;
		// Hides and disables the cudgel so it cannot collide again while the effects play.
		collider.enabled = false;
		EF.SetActive (false);
		Ex.SetActive (true);
		ReduceSpeed.SetActive (true);
		SoundManager.intance.Play3DAudioClip (ResourceLoading.GetInstance ().audioClip ["CudgelDown"], transform.position, 1, false, 0);
		// The death check is centred 1.15 below the cudgel, with 1.5 and the Fire style passed in.
		GameManager.intance.TriggerDeath (conjure, transform.position+new Vector3(0,-1.15f,0), 1.5f, DeathStyle.Fire, SkillName.GoldenCudgels);
		CameraMove_zh.Instance.ShakeCamera (0.1f, 0.001f);
		iTween.ScaleTo (ks, iTween.Hash ("scale", Vector3.one, "time", 1f, "easetype", iTween.EaseType.easeOutCubic));
		iTween.FadeTo (ks, iTween.Hash ("alpha", 0, "time", 1f, "easetype", iTween.EaseType.linear));
		// The total wait is Data[3] + 0.1 seconds; for example, Data[3] = 5 waits 2.1 seconds,
		// then fades the slow area over the last 3.
		yield return new WaitForSeconds (float.Parse (Data [3]) - 2.9f);
		iTween.FadeTo (ReduceSpeed, iTween.Hash ("alpha", 0, "time", 3f, "easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds (3f);
		// The slow area's collider center is moved to z 10 before the delayed Destroy.
		Util_zh.SetBoxColliderCenterZ (ReduceSpeed.GetComponent<BoxCollider> (), 10);
		Destroy (gameObject, 0.03f);
	}

}
