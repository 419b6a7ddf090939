/*
 * Bobs the object on a 39-frame loop: it rises 0.2/30 per frame for 15 frames, sinks 0.2/50 per
 * frame for 24 frames, then snaps back to its starting local position and scale.
 */
using UnityEngine;

public class SignAnim : MonoBehaviour {

	private int count;
	private Vector3 pos;
	// Use this for initialization
	private void Awake () {
		pos = transform.localPosition;
	}
	
	private void OnEnable()
	{
		count = 1;
		transform.localScale = new Vector3 (1,1,1);
		transform.localPosition = pos;
	}

	// Update is called once per frame
	private void Update ()
	{		
		if (count >=1  && count<=15) 
		{
			transform.position += new Vector3(0,0.2f/30f,0);
		}
		else if(count>15 && count<=40)
		{
			transform.position -= new Vector3(0,0.2f/50f,0);
		}
		count++;
		if (count==40) {
			count = 1;
			transform.localPosition = pos;
			transform.localScale = new Vector3 (1,1,1);
		}
	}
}
