/*
 * Scrolls a vertical list of pet nests by mouse drag and snaps Content to whole lines. Update
 * reads input only while SceneModuleMove.isShowOn: a press inside ClickArea's bounds starts a
 * drag, dragging moves Content with the pointer's world y, and release turns the drag distance
 * into a line step. ButtonUpCheckPos adds that step to CurrenLine, which clamps it to
 * 0..TotalLines, and tweens Content to the resulting line.
 */
using UnityEngine;
using DG.Tweening;

public class PetNestScrollView : MonoBehaviour
{
    public static PetNestScrollView instance;
    public Transform Content;
    private int currenLine;
    //鼠标滑动 当前数表
    public int CurrenLine
    {//当前数
        set 
        {
            // Keeps the line between 0 and TotalLines; for example, with 3 lines, 2 plus a step of
            // 4 stops at 3.
            if (value < 0)
            {
                currenLine = 0;
            }
            else if (value > TotalLines)
            {
                currenLine = TotalLines;
            }
            else
            {
                currenLine = value;
            }
           
        }

        get
        {
            return currenLine;
        }
    }
    private int totalLines;
    private int TotalLines
    {
        set 
        {
            // A growing count first advances the current line by the added lines through
            // ButtonUpCheckPos, then stores the new count; a shrinking count is only stored.
            if ( value > totalLines)
            {
                ButtonUpCheckPos(value - totalLines);
            }
            totalLines = value;
        }

        get
        {
            return totalLines;
        }
    }
    /// <summary>
    /// Height of one line: line n puts Content at y = 1.77 * n.
    /// </summary>
    private Vector3 ElementOffsetPos = new Vector3(0, 1.77f, 0);         //每列的偏移
    private Vector3 OffsetY = new Vector3(0,0,-0.03f);

    private Vector2 ButtonDownPos = Vector2.zero;        //鼠标坐标点      Vector2
     private Vector2 ButtonSlidePos = Vector2.zero;       //划动坐标点
     private Vector2 ButtonInitWorldPos = Vector2.zero;   //鼠标坐标点      
    private  Vector2 ButtonSlideWorldPos = Vector2.zero;  //划动坐标点
     private Vector3 ObjInitPos;          //转化成世界坐标后鼠标按下的位置 
     private Vector3 ObjSlidePos = Vector3.zero;          //划动是鼠标当前的位置
    public tk2dSprite ClickArea;

    public bool IsButtonAcceptClick = true;
    private bool IsClickDown;

    private SceneModuleMove sceneModuleMove;
    private void Awake()
    {
        instance = this;
        sceneModuleMove = GetComponent<SceneModuleMove>();
    }

    /// <summary>
    /// 每次打开界面 会调用一次
    /// </summary>
    public void CheckTotaleLines(int NestNum)
    {
        if (NestNum > 4)
        {
            // The first 4 nests fit without scrolling and each further line holds 2, rounded up,
            // e.g. 9 nests gives (9-4+1)/2 = 3 lines.
            TotalLines = (NestNum - 4 + 1) / 2;
        }
        else
        {
            TotalLines = 0;
        }
    }

    void Update()
    {
        if (sceneModuleMove.isShowOn) {
            if (Input.GetMouseButtonDown(0))
            {
                SlideButtonDown();
            }

            if (Input.GetMouseButton(0) && IsClickDown)
            {
                SlideObj();
            }

            if (Input.GetMouseButtonUp(0) && IsClickDown)
            {
                SlideButtonUp();
            }
        }
    }
    /// <summary>
    /// 按下按钮
    /// </summary>
    private void SlideButtonDown()
    {
        ButtonDownPos = Input.mousePosition;
        ButtonInitWorldPos = Camera.main.ScreenToWorldPoint(ButtonDownPos);
        // A drag starts only when the press lands inside ClickArea; IsClickDown then gates moving
        // and releasing.
        if (CheckClickPos(ButtonInitWorldPos, ClickArea))
        {
            ObjInitPos = Content.localPosition;
            ObjSlidePos = ObjInitPos;
            // Stops any running snap tween so it does not fight the drag.
            Content.DOKill();
            IsClickDown = true;
        }
    }

    /// <summary>
    /// 长按移动
    /// </summary>
    private  void SlideObj()
    { 
        ButtonSlidePos = Input.mousePosition;
        ButtonSlideWorldPos = Camera.main.ScreenToWorldPoint(ButtonSlidePos);
        if (CheckClickPos(ButtonSlideWorldPos, ClickArea))
        {
            // Content follows the pointer's y relative to the press point, while x and z keep
            // their values from press time.
            ObjSlidePos.y = ObjInitPos.y + (ButtonSlideWorldPos.y-ButtonInitWorldPos.y);
            Content.localPosition = ObjSlidePos;
        }
        if (Mathf.Abs(ButtonSlideWorldPos.y-ButtonInitWorldPos.y) > 0.1f) //y方向移动大于0.1f时，控制Clickarea的碰撞
        {
            ClickArea.collider.enabled = true;
        }
    }
    //松开按钮
    private void SlideButtonUp()
    {
        IsClickDown = false;

       
        ClickArea.collider.enabled = false;
        if (Mathf.Abs(ButtonSlideWorldPos.y - ButtonInitWorldPos.y) > 0.3f)//划动大于0.3f时 判定为划动 反之判定为点击
        {
            if ((ButtonSlideWorldPos.y - ButtonInitWorldPos.y) > 0)
            {
                // Converts the distance to lines, rounding away from zero: a drag of +2.0 gives
                // (int)(2.0/1.77)+1 = 2, and -0.5 gives 0-1 = -1.
                ButtonUpCheckPos((int)((ButtonSlideWorldPos.y - ButtonInitWorldPos.y) / ElementOffsetPos.y) + 1);
                
            }
            else
            {
                ButtonUpCheckPos((int)((ButtonSlideWorldPos.y - ButtonInitWorldPos.y) / ElementOffsetPos.y) - 1);
            }
        }
        else
        {
           // A tap or short drag snaps back to the current line.
           ButtonUpCheckPos(0);
        }
    }

    private bool CheckClickPos(Vector3 ClickPoint, tk2dSprite LimitArea)
    {
        // Tests the point against the sprite's renderer size centred on its transform position; a
        // point exactly on the edge counts as outside.
        if (Mathf.Abs(LimitArea.transform.position.x - ClickPoint.x)<(LimitArea.renderer.bounds.size.x/2))
        {
            if (Mathf.Abs(LimitArea.transform.position.y - ClickPoint.y) < (LimitArea.renderer.bounds.size.y / 2))
            {
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// 将内容移动到当前行的位置
    /// </summary>
    private void CheckCharacter(float time)
    {
        Vector3 temp = OffsetY + CurrenLine * ElementOffsetPos;
        Content.DOKill();
        Util_zh.DoTweenHandle(mITweenType.MoveTo, DG.Tweening.Ease.OutExpo, time, temp, Content.gameObject, true, 0);
    }
    /// <summary>
    /// 检测是否按钮能到预定位置
    /// </summary>
    public void ButtonUpCheckPos(int index)
    {
        CurrenLine += index;
        CheckCharacter(0.3f);
    }
}
