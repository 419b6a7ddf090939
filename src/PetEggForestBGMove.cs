/*
 * Parallax scroller: each frame moves the background along x opposite to the main camera's
 * movement since the last frame, scaled by MoveSpeedX, keeping y and z at their starting values.
 */
using UnityEngine;

public class PetEggForestBGMove : MonoBehaviour
{	
	public float MoveSpeedX;
	
	Transform MainCamera;
	
	Vector3 BGPos;
	Vector3 LastMainCameraPos;
	Vector3 ThisMainCameraPos;
	Vector3 OffsetPos;
	
	
	
	// Use this for initialization
	void Start ()
	{
		MainCamera = Camera.main.transform;
		BGPos = transform.position;
		
		LastMainCameraPos = MainCamera.position;
		ThisMainCameraPos = MainCamera.position;
	}
	
	// Update is called once per frame
	void Update ()
	{
		LastMainCameraPos = ThisMainCameraPos;
		ThisMainCameraPos = MainCamera.position;
		
		// Camera movement since the previous frame, which is zero on the first frame.
		OffsetPos = ThisMainCameraPos - LastMainCameraPos;
		
		BGPos.x -= OffsetPos.x * MoveSpeedX;
		transform.position = BGPos;
		
	}
}
