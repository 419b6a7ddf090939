/*
 * Bobs a row of child stars: at start the children are sorted by local x, and when the game fires
 * ReadyRun a coroutine starts one ping-pong vertical iTween per child every 0.2 s, in that order,
 * giving a wave. type picks the easing and direction the sign of the 1.2 unit rise.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

class starComparer : IComparer<Transform>
{
	public int Compare (Transform x, Transform y)
	{
		return x.localPosition.x.CompareTo(y.localPosition.x);
	}
}

public class StarMove : MonoBehaviour
{
	public int type;

	public float direction = 1;

	public float time = 1f;
	private float offsetY = 1.2f;

	starComparer starCpr;
	List<Transform> starTransList;

	// Use this for initialization
	void Start ()
	{
		starCpr = new starComparer();
		starTransList = new List<Transform>();
		Transform trans = null;
		for(int i =0;i<transform.childCount;i++)
		{
			trans = transform.GetChild(i);
			starTransList.Add(trans);
		}
		// Sorting by local x makes the wave run left to right whatever the hierarchy order.
		starTransList.Sort(starCpr);
		GameManager.intance.ReadyRun += StartMove;
	}

	void OnDestroy () {
		GameManager.intance.ReadyRun -= StartMove;
	}

	void StartMove () {
		StartCoroutine("move");
	}

	IEnumerator move () {
		for(int i=0;i<transform.childCount ;i++)
		{
			yield return new WaitForSeconds(0.2f);
			Hashtable args = new Hashtable();
			if ( type == 0) {
				args.Add("easeType", iTween.EaseType.easeInOutSine);
			} else if ( type == 1) {
				args.Add("easeType", iTween.EaseType.easeOutCirc);
			} else if ( type == 2) {
				args.Add("easeType", iTween.EaseType.easeInCubic);				
			}

			args.Add("loopType",   iTween.LoopType.pingPong);
			args.Add("time",  time);		
			args.Add("y", offsetY * direction);   
			iTween.MoveAdd( starTransList[i].gameObject,  args);	
		}
	}
}
