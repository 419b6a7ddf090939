/*
 * While enabled, plays both ring animations and loops a coroutine that moves the text sprite's
 * clip rectangle left edge every half second; disabling stops all three.
 */
using UnityEngine;
using System.Collections;

public class ConnectingHint : MonoBehaviour {

	public Animation innerRing;
	public Animation outsideRing;

	public tk2dClippedSprite textClip;

	Rect clipRect = new Rect(0,0,1,1);

	float[] leftValue ={-0.23f,-0.15f,-0.08f,0};

	void OnEnable(){

		innerRing.Play();

		outsideRing.Play();

		StartCoroutine("TextClipChange");
	}

	void OnDisable(){
		innerRing.Stop();
		outsideRing.Stop();
		StopCoroutine("TextClipChange");
	}

	IEnumerator TextClipChange(){

		int index = 0;
		for ( ;; ) {

			clipRect.x = leftValue[index];

			textClip.ClipRect = clipRect;
			yield return new WaitForSeconds(0.5f);

			index++;
			// Wraps back to the first offset, so the four offsets repeat.
			if(index>=leftValue.Length)
			{
				index = 0;
			}

		}

	}


}
