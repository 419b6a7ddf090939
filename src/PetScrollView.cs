using UnityEngine;

/// <summary>
/// Turns horizontal drags that start inside ClickArea into one-step pet moves.
/// </summary>
public class PetScrollView : MonoBehaviour {
	private Vector2 ButtonDownPos = Vector2.zero;
	private Vector2 ButtonSlidePos = Vector2.zero;

	private Vector2 ButtonInitWorldPos = Vector2.zero; 
	private Vector2 ButtonSlideWorldPos = Vector2.zero;
	
	private Vector3 ObjSlidePos = Vector3.zero;

	private bool IsClickDown;
	public Transform ClickArea;
	
	public static PetScrollView instance;

	void Awake(){
		instance = this;
	}
	// Use this for initialization
	void Start () {
		
	}
    /// <summary>
    /// Value is a step relative to the shown pet; steps past either end are ignored.
    /// </summary>
    public void PetMove(int value) {
        value += PetManager.instance.GetShowPet().petNum;
        if (value >= 0 && value < PetManager.instance.PetToltalNum) {
            PetManager.instance.SetCurPet(value);
        }
    }
	
	/// <summary>
	/// Here value is an absolute index, not a step.
	/// </summary>
	public void PetMoveForTV(int value){
		if(value >= 0 && value < PetManager.instance.PetToltalNum){
            PetManager.instance.SetCurPet(value);
        }
	}
	// Update is called once per frame
	void Update () {
		if(UISceneManager.refuseExitScene == false){
			if(Input.GetMouseButtonDown(0)){
				SlideButtonDown();
			}
			if(Input.GetMouseButton(0)&&IsClickDown){
				SlideObj();
			}
			if(Input.GetMouseButtonUp(0)&&IsClickDown){
				SlideButtonUp();
			}
		}
	}
	void SlideButtonDown(){
		ButtonDownPos = Input.mousePosition;
		ButtonInitWorldPos = Camera.main.ScreenToWorldPoint(ButtonDownPos);
		if(CheckClickPos(ButtonInitWorldPos,ClickArea)){
			IsClickDown = true;
		}
	}
	void SlideObj(){
		ButtonSlidePos = Input.mousePosition;
		ButtonSlideWorldPos = Camera.main.ScreenToWorldPoint(ButtonSlidePos);
		// Beyond 0.05 world units the drag enables the area collider; beyond 0.2 it moves one pet,
		// to the left when dragging right. The start point is reset after each step, so a held drag
		// steps once more only after moving a further 0.2 units.
		if(Mathf.Abs(ButtonSlideWorldPos.x-ButtonInitWorldPos.x)>0.05f){
			ClickArea.collider.enabled = true;
			if(Mathf.Abs(ButtonSlideWorldPos.x-ButtonInitWorldPos.x)>0.2f){
                if (ButtonSlideWorldPos.x - ButtonInitWorldPos.x > 0) {
                    PetMove (-1);
                } else {
                    PetMove(1);
                }
				ButtonInitWorldPos = ButtonSlideWorldPos;
			}
		}
	}
	void SlideButtonUp(){
		IsClickDown = false;
		ClickArea.collider.enabled = false;
	}
	bool CheckClickPos(Vector3 ClickPoint,Transform LimitArea){
		// Hit test against the renderer bounds centred on the transform; only x and y are checked.
		if(Mathf.Abs(LimitArea.transform.position.x-ClickPoint.x)<LimitArea.renderer.bounds.size.x/2){
			if(Mathf.Abs(LimitArea.transform.position.y-ClickPoint.y)<LimitArea.renderer.bounds.size.y/2){
				return true;
			}
		}
		return false;
	}
}
