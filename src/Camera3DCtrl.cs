/*
 * Drives a tk2d 3D camera and four player anchors between fanned 3D and flat 2D layouts by room
 * state, and lets the user drag horizontally to turn the camera. ChangeState picks the layout
 * tweens and whether pointer input is read. Update routes a press to SlideBtnDown, which starts a
 * drag only inside ClickArea and nudges the camera forward. Each held frame SlideObj turns the
 * camera from the horizontal drag, and on release SlideBtnUp tweens it back to the current state's
 * rest position and zero rotation.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
public class Camera3DCtrl : MonoBehaviour {
	
	/// 摄像机 ///  
	public tk2dCamera Camera3D;
	public tk2dCamera Camera3DBG;
	private Transform[] roomPlayerPos;
	/// <summary>
	/// Row 0 holds local positions and row 1 Euler angles; columns 0 to 3 are the player anchors
	/// and column 4 the camera, so the players fan at -30, -7, +7 and +30 degrees around a camera
	/// at z -9.
	/// </summary>
	Vector3[,] Vct3D;
	/// <summary>
	/// Flat layout laid out like Vct3D: players in a straight row at zero rotation and the camera
	/// at (0, 0.15, -8).
	/// </summary>
	Vector3[,] Vct2D;
	/// <summary>
	/// Same x and z as the 3D camera rest (0, 0, -9) but 0.57 higher; ShowCharacterFor3D and
	/// MatchingMoveDown tween between these two points in opposite directions.
	/// </summary>
	Vector3 matchingCameraPos;
	private Vector2 BtnDownPos = Vector2.zero;
	private Vector2 BtnSlidePos = Vector2.zero;
	private Vector2 BtnInitWorldPos = Vector2.zero;
	private Vector2 BtnSlideWorldPos = Vector2.zero;
	private ROOMSTATE roomState;
	
	/// <summary>
	/// Gates all pointer handling in Update; only readyMatch and isMatching set it true.
	/// </summary>
	private bool acceptInput = false;
	private Vector3 ObjInitPos = Vector3.zero;
	private Vector3 ObjSlidePos = Vector3.zero;
	/// <summary>
	/// Set only when a press lands inside ClickArea, so holds and releases that began outside the
	/// area are ignored.
	/// </summary>
	private bool IsClickDown = false;
	private float slideTime = 0.0f;
	public Transform ClickArea;
	
	/// <summary>
	/// Cached so each drag frame overwrites only the y angle and keeps the camera's starting x and
	/// z angles.
	/// </summary>
	private Vector3 cameraEulerAngles;
	
	public static Camera3DCtrl instance;
	void Awake()
	{
		instance = this;	
	}
	void Start() 
	{
		
		//positionFor3D
		Vct3D = new Vector3[2, 5]{{Vector3.left * 3.6f, new Vector3(-1.2f, 0.0f, 0.7f), new Vector3(1.2f, 0.0f, 0.7f),
			Vector3.right * 3.6f, Vector3.back * 9},
			//angleFor3D
			{Vector3.up * 330, Vector3.up * 353, Vector3.up * 7, Vector3.up * 30, Vector3.zero}};
		Vct2D = new Vector3[2, 5]{{Vector3.left * 3.6f, Vector3.left * 1.2f, Vector3.right * 1.2f,
			Vector3.right * 3.6f, new Vector3(0.0f, 0.15f, -8.0f)},
			{Vector3.zero,Vector3.zero,Vector3.zero,Vector3.zero,Vector3.zero}};
		
		matchingCameraPos = new Vector3(0.0f, 0.57f, -9);
		
		roomPlayerPos = RoomPlayerManager.instance.roomPlayerPos;
		cameraEulerAngles = Camera3D.transform.localEulerAngles;
	
	}

	
	void Update() 
	{
		if (acceptInput)
		{
			if (Input.GetMouseButtonDown(0))
			{
				SlideBtnDown();
			}		
			
			if (Input.GetMouseButton(0) && IsClickDown)
			{
				SlideObj();
			}
			
			if (Input.GetMouseButtonUp(0) && IsClickDown)
			{
				SlideBtnUp();
			}
		}
	}
	
	public void Camera3DEnable(bool isShow = false)
	{
		Camera3D.gameObject.SetActive(isShow);
		Camera3DBG.gameObject.SetActive(isShow);
	}
	
	/// <summary>
	/// Stores the state first, because the drag start and release tweens later read roomState to
	/// choose their rest positions.
	/// </summary>
	public void ChangeState(ROOMSTATE state)
	{
		roomState = state;
		
		switch (roomState)
		{
				//显示淡入
			case ROOMSTATE.empty:
				ShowCharacterFor3D();
				acceptInput = false;
				ClickArea.localPosition = Vector3.up * 0.5f;
				break;				
				
				//显示淡入
			case ROOMSTATE.readyMatch:
				ShowCharacterFor3D();
				acceptInput = true;
				ClickArea.localPosition = Vector3.up * 0.5f;
				break;
				
				//摄像机往下拉显示匹配结果按钮叉叉
			case ROOMSTATE.isMatching:
				MatchingMoveDown();
				acceptInput = true;
				ClickArea.localPosition = Vector3.zero;
				break;
				
				//回弹
			case ROOMSTATE.completeMatch:
				StartCoroutine(WaitForShowCharacterFor2D());
				acceptInput = false;
				break;
				
			default:
				acceptInput = false;
				break;
		}
	}
	
	/// <summary>
	/// Delays the elastic 2D layout by 0.1 seconds after input is switched off.
	/// </summary>
	IEnumerator WaitForShowCharacterFor2D()
	{
		yield return new WaitForSeconds(0.1f);
		ShowCharacterFor2D();
	}
	
	void ShowCharacterFor3D()
	{
		float runTime = 0.5f;
		Ease easeType = Ease.OutBack;

		Camera3D.transform.localPosition = matchingCameraPos;
		// Column 4 of Vct3D is the camera, so roomPlayerPos must have at most four entries for
		// this loop to index player columns only.
		for(int n = 0; n < roomPlayerPos.Length; n++)
		{
			Util_zh.DoTweenHandle(mITweenType.MoveTo, easeType, runTime,Vct3D[0, n],
				roomPlayerPos[n].gameObject, true, 0.0f);
			Util_zh.DoTweenHandle(mITweenType.RotateTo, easeType, runTime,Vct3D[1, n],
				roomPlayerPos[n].gameObject, false, 0.0f);
		}
		
		
		Util_zh.DoTweenHandle(mITweenType.MoveTo, easeType, runTime, Vct3D[0, 4],
			Camera3D.gameObject, true, 0.0f);
		Util_zh.DoTweenHandle(mITweenType.RotateTo, easeType, runTime, Vct3D[1, 4],
			Camera3D.gameObject, false, 0.0f);
	}
	
	public void ShowCharacterFor2D()
	{
		float runTime = 1.5f;
		Ease easeType = Ease.OutElastic;
		for (int n = 0; n < roomPlayerPos.Length; n++)
		{
			Util_zh.DoTweenHandle(mITweenType.MoveTo, easeType, runTime,Vct2D[0, n],
				roomPlayerPos[n].gameObject, true, 0.0f);
			Util_zh.DoTweenHandle(mITweenType.RotateTo, easeType, runTime,Vct2D[1, n],
				roomPlayerPos[n].gameObject, false, 0.0f);
		}
		
		Util_zh.DoTweenHandle(mITweenType.MoveTo, easeType, runTime, Vct2D[0, 4],
			Camera3D.gameObject, true, 0.0f);
		Util_zh.DoTweenHandle(mITweenType.RotateTo, easeType, runTime, Vct2D[1, 4],
			Camera3D.gameObject, false, 0.0f);
	}
	
	void MatchingMoveDown()
	{
		float runTime = 0.5f;
		Ease easeType = Ease.OutBack;

		// Snaps the camera to the 3D rest point first so every matching transition rises the same
		// 0.57 from (0, 0, -9).
		Camera3D.transform.localPosition = Vct3D[0, 4] ;
		Util_zh.DoTweenHandle(mITweenType.MoveTo, easeType, runTime, matchingCameraPos,
			Camera3D.gameObject, true, 0.0f);
	}
	
	//Control				
	void SlideBtnDown()
	{
		slideTime = 0;
		BtnDownPos = Input.mousePosition;
		BtnInitWorldPos = Camera.main.ScreenToWorldPoint(BtnDownPos);
		
		if (CheckClickPos(BtnInitWorldPos, ClickArea))
		{
			// Stores half the negated yaw so that yaw = -2 * (start + drag). Example: yaw 350
			// gives -175, and a 0.5 world-unit drag to the right gives -174.5, which turns the yaw
			// to 349.
			ObjInitPos.x = -Camera3D.transform.localEulerAngles.y / 2;
			ObjSlidePos = ObjInitPos;
			// Stops tweens registered on the Camera3D component so they do not fight the drag.
			DOTween.Kill(Camera3D);
			IsClickDown = true;
			SlapStartCheckPos();
		}
	}
	
	void SlideObj()
	{
		slideTime += Time.deltaTime;
		BtnSlidePos = Input.mousePosition;
		BtnSlideWorldPos = Camera.main.ScreenToWorldPoint(BtnSlidePos);
		
		// Rotation updates only while the pointer stays inside ClickArea; outside it, the camera
		// keeps its last angle.
		if (CheckClickPos(BtnSlideWorldPos, ClickArea))
		{
			ObjSlidePos.x = ObjInitPos.x + (BtnSlideWorldPos.x - BtnInitWorldPos.x);
			
			cameraEulerAngles.y = -ObjSlidePos.x * 2;
			Camera3D.transform.localEulerAngles = cameraEulerAngles;
		}
		
		// The collider switches on once the drag passes 0.05 world units either way and stays on
		// until release.
		if (Mathf.Abs(BtnSlideWorldPos.x - BtnInitWorldPos.x) > 0.05f)
		{
			ClickArea.collider.enabled = true;
		}
	}
	
	void SlideBtnUp()
	{
		IsClickDown = false;
		ClickArea.collider.enabled = false;
		SlapEndCheckRotate();
	}
	
	bool CheckClickPos(Vector3 ClickPoint, Transform LimitArea)
	{
		// Axis-aligned test against half the renderer's bounds size, centred on the transform
		// position; the edges count as outside, and z is ignored because world points arrive as
		// Vector2.
		if (Mathf.Abs(LimitArea.transform.position.x - ClickPoint.x) < LimitArea.renderer.bounds.size.x / 2)
		{
			if (Mathf.Abs(LimitArea.transform.position.y - ClickPoint.y) < LimitArea.renderer.bounds.size.y / 2)
			{
				return true;
			}
		}
		return false;
	}
	
	void SlapStartCheckPos()
	{

		float runTime = 0.5f;
		float rangeD = 0.3f;
		Ease easeType = Ease.OutBack;
		Vector3 slapPosition = Vector3.zero;

		
		switch (roomState)
		{
			case ROOMSTATE.readyMatch:
				// Keeps the state's rest x and y and moves 0.3 closer than the 3D camera z: -9 +
				// 0.3 = -8.7.
				slapPosition = new Vector3(Vct3D[0, 4].x, Vct3D[0, 4].y, Vct3D[0, 4].z + rangeD);
				break;
				
			case ROOMSTATE.isMatching:
				slapPosition = new Vector3(matchingCameraPos.x, matchingCameraPos.y, Vct3D[0, 4].z + rangeD);
				break;
				
			case ROOMSTATE.completeMatch:
				// Uses the 2D rest x and y but still the 3D-based z of -8.7, not the 2D z of -8.
				slapPosition = new Vector3(Vct2D[0, 4].x, Vct2D[0, 4].y, Vct3D[0, 4].z + rangeD);
				break;
				
			default:
				slapPosition = new Vector3(Vct3D[0, 4].x, Vct3D[0, 4].y, Vct3D[0, 4].z + rangeD);
				break;
		}
				
		Util_zh.DoTweenHandle(mITweenType.MoveTo, easeType, runTime, slapPosition,
			Camera3D.gameObject, false, 0.0f);
	}
	
	void SlapEndCheckRotate()
	{
		float runTime = 0.5f;
		Ease easeType = Ease.OutBack;
		Vector3 slapPosition = Vector3.zero;
		
		switch (roomState)
		{
			case ROOMSTATE.readyMatch:
				slapPosition = Vct3D[0, 4];
				break;
				
			case ROOMSTATE.isMatching:
				slapPosition = matchingCameraPos;
				break;
				
			case ROOMSTATE.completeMatch:
				slapPosition = Vct2D[0, 4];
				break;
				
			default:
				slapPosition = Vct3D[0, 4];
				break;
		}
		
		Util_zh.DoTweenHandle(mITweenType.MoveTo, easeType, runTime, slapPosition,
			Camera3D.gameObject, false, 0.0f);
		// Undoes any drag yaw together with the move back to the rest position.
		Util_zh.DoTweenHandle(mITweenType.RotateTo, easeType, runTime, Vector3.zero,
			Camera3D.gameObject, true, 0.0f);
	}		
	
}
