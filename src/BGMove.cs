/*
 * Moves this background along x by Speed times the main camera's displacement from its start, and
 * wraps it forward by twice offset once it drops to backPosX.
 */
using UnityEngine;

public class BGMove : MonoBehaviour {
	[Range(0,0.5f)]
	public float Speed;
	
	Transform cameraTrans;
	Vector3 cameraInitPos;
	Vector3 bgInitPos;
	public float backPosX = -5;
	public Vector3 offset = Vector3.right*10;
	Vector3 direction = Vector3.right;
	
	void Start () {
		cameraTrans = Camera.main.transform;
		cameraInitPos = cameraTrans.localPosition;
		bgInitPos = transform.localPosition;
	}

	void Update () {
		if(transform.localPosition.x>backPosX)
		{
			transform.localPosition = bgInitPos + direction * (cameraInitPos.x - cameraTrans.transform.localPosition.x) * Speed;			
		}
		else
		{
			transform.localPosition += 2*offset;
			// Shifting the base as well keeps the next parallax frame from snapping back.
			bgInitPos += 2*offset;
		}
	}
}
