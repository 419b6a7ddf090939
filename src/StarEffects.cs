using UnityEngine;
using System.Collections;

public class StarEffects : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine("OnFinish");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Returns this star to its pool two seconds after Start.
	/// </summary>
	private IEnumerator OnFinish()
	{
		yield return new WaitForSeconds(2.0f);
		this.Recycle<StarEffects>();
		yield break;
	}
}
