/*
 * Scrolls the item grid vertically by whole rows. A press inside ClickArea, with no DialogBox
 * collider in front of the camera, starts a drag in which Content follows the pointer. On release,
 * Content snaps to a row with a DOTween move, and ButtonUpCheckPos lets other code step rows
 * directly.
 */
using UnityEngine;
using DG.Tweening;

public class ClothesScrollView : MonoBehaviour {

	public Transform Content;
	Vector3 OffsetY = new Vector3(0,0,0);
	Vector3 ElementOffsetPos;
	public int TotalLines = 3;

	private int currenLine = 0;

	Vector3 ObjInitPos;
	public Transform ClickArea;
	bool IsClickDown = false;

	Vector2 ButtonDownPos = Vector2.zero;
	Vector2 ButtonSlidePos = Vector2.zero;
	Vector2 ButtonInitWorldPos = Vector2.zero;
	Vector2 ButtonSlideWorldPos = Vector2.zero;
	Vector3 ObjSlidePos = Vector3.zero;


	public int CurrenLine {

		get {
			return currenLine;
		}

		// Clamped to 0 through TotalLines-3, which leaves three rows visible; with TotalLines 5,
		// assigning 7 gives 2.
		set {
			if(value < 0) {
				currenLine = 0;
			}else if(value > TotalLines-3) {
				currenLine = TotalLines-3;
			}else {
				currenLine = value;
			}			
		}
	}

	public static ClothesScrollView instance;

	public bool IsButtonAcceptClick = true;

	
	void Awake()
	{
		instance = this;
		// Raising TotalLines to at least 3 keeps the CurrenLine upper bound from going negative.
		if(TotalLines < 3) {
			TotalLines = 3;
		}
		ElementOffsetPos = ClothesSceneManager.ClothesPreOffset.y*Vector3.down;
	}

	void Update () {

		if(Input.GetMouseButtonDown(0)) {
			SlideButtonDown();
		}

		if(Input.GetMouseButton(0) && IsClickDown)
		{
			SlideObj();
		}		
		
		if(Input.GetMouseButtonUp(0) && IsClickDown)
		{
			SlideButtonUp();
		}

	}

	void SlideButtonDown()
	{
		ButtonDownPos = Input.mousePosition;
		ButtonInitWorldPos = Camera.main.ScreenToWorldPoint(ButtonDownPos);
		if(CheckDialogBox() && CheckClickPos(ButtonInitWorldPos,ClickArea))
		{
			ObjInitPos = Content.localPosition;
			ObjSlidePos = ObjInitPos;
			DOTween.Kill(Content,false);
			IsClickDown = true;
		}
	}
	
	void SlideObj()
	{
		ButtonSlidePos = Input.mousePosition;
		ButtonSlideWorldPos = Camera.main.ScreenToWorldPoint(ButtonSlidePos);
		if(CheckClickPos(ButtonSlideWorldPos,ClickArea)) {
			ObjSlidePos.y = ObjInitPos.y + (ButtonSlideWorldPos.y-ButtonInitWorldPos.y);
			Content.localPosition = ObjSlidePos;
		}
		if(Mathf.Abs(ButtonSlideWorldPos.y-ButtonInitWorldPos.y) > 0.1f ) { // 防止快速滑动的bug
			ClickArea.collider.enabled = true;
		}
	}

	void SlideButtonUp()
	{
		IsClickDown = false;
		ClickArea.collider.enabled = false;
		// A drag of 0.2 or less snaps back to the current row. A longer drag moves by whole rows,
		// truncated, plus one in the drag direction: dragging up 1.0 gives 1.0/0.85 truncated to
		// 1, plus 1, so 2 rows, and dragging down 0.5 gives -1.
		if(Mathf.Abs(ButtonSlideWorldPos.y-ButtonInitWorldPos.y) > 0.2f ) {
			
			if(ButtonSlideWorldPos.y-ButtonInitWorldPos.y > 0)
				ButtonUpCheckPos((int)((ButtonSlideWorldPos.y-ButtonInitWorldPos.y)/ElementOffsetPos.y)+1);
			else
				ButtonUpCheckPos((int)((ButtonSlideWorldPos.y-ButtonInitWorldPos.y)/ElementOffsetPos.y)-1);
		}else {

			ButtonUpCheckPos(0);
		}

	}

	bool CheckDialogBox()
	{
		// Casts 10 units forward from the camera; only a hit tagged DialogBox blocks the drag.
		Ray ray = new Ray(Camera.main.transform.position,Vector3.forward);
		RaycastHit hit;
		if(Physics.Raycast(ray,out hit,10)) {
			if(hit.collider.CompareTag("DialogBox"))
			{
				return false;
			}
			else 
			{
				return true;
			}
		}
		else 
		{
			return true;
		}
	}

	bool CheckClickPos(Vector3 ClickPoint,Transform LimitArea)
	{
		if(Mathf.Abs(LimitArea.transform.position.x-ClickPoint.x) < LimitArea.renderer.bounds.size.x/2) 
		{
			if(Mathf.Abs(LimitArea.transform.position.y-ClickPoint.y) < LimitArea.renderer.bounds.size.y/2)
				return true;
		}
		return false;
			
	}
	
	void CheckCharacter(float time) {
		
		// The target is measured from zero, so row 2 puts Content at y 1.7.
		Vector3 TargetPos = OffsetY + CurrenLine * ElementOffsetPos;
		DOTween.Kill(Content,false);
		Util_zh.DoTweenHandle(mITweenType.MoveTo,Ease.OutExpo,time,TargetPos,Content.gameObject,true,0f);
	}
	
	public void ButtonUpCheckPos(int index)
	{	
		CurrenLine += index;
		CheckCharacter(0.3f);
	}
}
