/*
 * Drives the horizontal row of character heads. Awake spawns five head buttons from a pool and
 * shows them as locked or unlocked from save data. Start then, one frame later, links the scaled
 * "Element_i" children of Content and centres the row on the stored role. Mouse drags in Update
 * move Content directly; on release the drag length is turned into an index step. That step, or a
 * head click, goes through the CurEmtNum setter, which clamps the index, updates CharacterShow and
 * the selection markers, and then CheckCharacter tweens Content to centre it. CheckElementsScale
 * runs during drags and tweens, shrinking and lowering each element the farther it is from this
 * object's x.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CharacterScroll : MonoBehaviour
{
    public Transform Content;
    public Transform ClickArea;

    public UIScrollableArea_zh scroll;
    public Transform headTrans;
    public tk2dUIItem HeadBtnPre;
    private tk2dUIItem[] HeadBtns;

    public Transform CheckCircleTrans;
    public Transform ShowCircleTrans;

    public Transform hasPitchOnTrans;
    public Transform clickPitchOnTrans;

    private int curEmtNum;
    /// <summary>
    /// Index of the head being browsed, which is not necessarily the selected role. Every
    /// assignment goes through the setter, which clamps to 0..HeadBtns.Length-1 and refreshes the
    /// markers.
    /// </summary>
    public int CurEmtNum
    {
        get
        {
            return curEmtNum;
        }
        set
        {
            if (value < 0)
            {
                value = 0;
            }
            else if (value > HeadBtns.Length - 1)
            {
                value = HeadBtns.Length - 1;
            }

            // Runs before curEmtNum changes, so it resets the animation of the character being
            // left, not the new one.
            CharacterShow.instance.GetCharacterAni(curEmtNum).ChangeAnimation(0, false, 1);

            curEmtNum = value;
            CharacterShow.instance.CurShowEleNum = CurEmtNum;

			ShowCircleTrans.parent = HeadBtns[curEmtNum].transform;
			ShowCircleTrans.localScale=Vector3.one;
			ShowCircleTrans.localPosition=Vector3.back*0.01f;

			// When the browsed head is the chosen role, the chosen marker shows. Otherwise the
			// click marker shows only if IsCharacterBuy allows it, placed 0.47 units below that
			// head.
			if (curEmtNum == CharacterShow.instance.SelectRoleNum) 
			{
				hasPitchOnTrans.renderer.enabled=true;
				clickPitchOnTrans.renderer.enabled=false;
			} 
			else 
			{
				hasPitchOnTrans.renderer.enabled=false;
				clickPitchOnTrans.renderer.enabled=CharacterAttribute_UI.instance.IsCharacterBuy();
				clickPitchOnTrans.localPosition=HeadBtns[curEmtNum].transform.localPosition+new Vector3(0,-0.47f,-0.03f);
			}

            // Only indexes above 5 start the scroll-bar animation.
            if (curEmtNum > 5)
            {
                moveToValue(curEmtNum);
            }

        }
    }
    /// <summary>
    /// Spacing between elements in Content; centring index n puts Content at OffsetY - n *
    /// ElementOffsetPos.
    /// </summary>
    public Vector3 ElementOffsetPos = new Vector3(2.5f, 0, 0);
    public Vector3 OffsetY = Vector3.zero;
    private float InitHeadScale = 0.9f;
    private float SelectHeadScale = 1.0f;

    private Vector2 BtnDownPos = Vector2.zero;
    private Vector2 BtnSlidePos = Vector2.zero;
    private Vector2 BtnInitWorldPos = Vector2.zero;
    private Vector2 BtnSlideWorldPos = Vector2.zero;
    private Vector3 ObjInitPos;
    private Vector3 ObjSlidePos = Vector3.zero;
    private Vector3 ElementLocalPos;
    private Vector3 ElementLocalScale = new Vector3(0.68f, 0.68f, 0.01f);
    private Transform[] ElementTrans;
    private bool IsClickDown;
    private SceneModuleMove sceneModuleMove;

    /// <summary>
    /// Time the current drag has been held. CheckCharacter doubles it to get the tween duration.
    /// </summary>
    private float slideTime = 0.0f;

    public static CharacterScroll instance;
    void Awake()
    {
        instance = this;

        sceneModuleMove = GetComponent<SceneModuleMove>();

        HeadBtnPre.CreatePool();
        HeadBtns = new tk2dUIItem[5];
        bool isUnlock = false;
        for (int i = 0; i < HeadBtns.Length; i++)
        {
            HeadBtns[i] = ObjectPoolExtensions.Spawn(HeadBtnPre);
            HeadBtns[i].transform.SetParent(headTrans);
            // Centres the row on headTrans at one-unit spacing: with five heads the x values are
            // -2, -1, 0, 1 and 2.
            HeadBtns[i].transform.localPosition = 1f * Vector3.right * (i - (HeadBtns.Length - 1) * 0.5f);
            HeadBtns[i].name = "Head_" + i;
            // Head i belongs to role ID i + 1, so the role IDs are 1-based while the heads are
            // 0-based.
            isUnlock = LoadingSaveData.GetInstance().roleDynamicData[(BaseCharacterID)(i + 1)].isUnlock;
            if (isUnlock)
            {
                HeadBtns[i].GetComponent<tk2dSprite>().SetSprite("CharacterHead_" + i);
            }
            else
            {
                HeadBtns[i].GetComponent<tk2dSprite>().SetSprite("CharacterHead_" + i + "_0");
            }
            HeadBtns[i].transform.FindChild("Lock").renderer.enabled = !isUnlock;
        }

        ElementTrans = new Transform[HeadBtns.Length];

        // Five or fewer heads fit without scrolling. Otherwise the length grows by one per extra
        // head: seven heads give 3.
        if (HeadBtns.Length <= 5)
        {
            scroll.ContentLength = 1.01f;
        }
        else
        {
            scroll.ContentLength = (HeadBtns.Length - 5) * 1 + 1;
        }
    }

    public void moveToValue(int index)
    {
        // Started and stopped by name, so calling this again cancels any scroll animation already
        // running before a new one starts.
        StopCoroutine("movetovalue");
        StartCoroutine("movetovalue", index);

    }

    IEnumerator movetovalue(int index)
    {
		float cur= (float)scroll.Value;
		// Target is a fraction of the full scroll range: with five heads, index 2 gives 0.25 * 2 =
		// 0.5.
		float tar=1.0f/(HeadBtns.Length-1.0f) * index;
		float offset= tar-cur;

		int length=9;
		// Runs only when the content is longer than the view. Over nine frames it steps linearly
		// from the current value to the target, i / 8 of the way on frame i.
		if(scroll.ContentLength>1.1f) 
		{
			for(int i=0;i<length;i++)
			{
				scroll.Value= cur + offset*i/(length-1);
				yield return 1;
			}
		}
       
    }

    public void UnLockCharacter(int index)
    {
        HeadBtns[index].transform.FindChild("Lock").renderer.enabled = false;
        HeadBtns[index].GetComponent<tk2dSprite>().SetSprite("CharacterHead_" + index);
    }

    void OnEnable()
    {
        for (int i = 0; i < HeadBtns.Length; i++)
        {
            HeadBtns[i].OnClickUIItem += HeadBtnClick;
        }
        CharacterShow.SelectRoleNumEvent += PitchOnCharacter;
    }

    void OnDisable()
    {
        for (int i = 0; i < HeadBtns.Length; i++)
        {
            HeadBtns[i].OnClickUIItem -= HeadBtnClick;
        }
        CharacterShow.SelectRoleNumEvent -= PitchOnCharacter;
    }

    void Start()
    {
        StartCoroutine(GetElementTrans());

     
        
        if (GlobalData.isTVMode)
        {
            // TV remote navigation links are built only in TV mode.
            CreateBtnLink();
        }


    }

    public tk2dUIItem[] GetHeadBtns()
    {
        return HeadBtns;
    }

    void CreateBtnLink()
    {
        for (int i = 0; i < HeadBtns.Length; i++)
        {
            // Adds one entry per head to scene 1's navigation list. The fixed base of 8 below
            // assumes these entries land at index 8 onward.
            BtnLink btnLink = new BtnLink();
            btnLink.keyBtn = HeadBtns[i];
            TVCtrl_UI.instance.scenesArr[1].btnArr.Add(btnLink);
        }

        int btnLinkNum_Base = 8;//暂定选各角色按钮数组的开始序号

        for (int i = 0; i < HeadBtns.Length; i++)
        {
            TVCtrl_UI.instance.scenesArr[1].btnArr[i + btnLinkNum_Base].upBtn = UpBarManager.instance.BackBtn;
            // Left goes to the previous head when the neighbour check passes; otherwise it falls
            // back to the back button.
            if (Util_zh.CheckValue(i - 1, 0, HeadBtns.Length))
            {
                TVCtrl_UI.instance.scenesArr[1].btnArr[i + btnLinkNum_Base].leftBtn = TVCtrl_UI.instance.scenesArr[1].btnArr[i + btnLinkNum_Base - 1].keyBtn;
            }
            else
            {
                TVCtrl_UI.instance.scenesArr[1].btnArr[i + btnLinkNum_Base].leftBtn = UpBarManager.instance.BackBtn;
            }
            if (Util_zh.CheckValue(i + 1, 0, HeadBtns.Length))
            {
                TVCtrl_UI.instance.scenesArr[1].btnArr[i + btnLinkNum_Base].rightBtn = TVCtrl_UI.instance.scenesArr[1].btnArr[i + btnLinkNum_Base + 1].keyBtn;
            }
            else
            {
                // The last head's right wraps to scene entries 0 and 1, and those entries' left
                // points back to it, making a loop.
                TVCtrl_UI.instance.scenesArr[1].btnArr[i + btnLinkNum_Base].rightBtn = TVCtrl_UI.instance.scenesArr[1].btnArr[0].keyBtn;
                TVCtrl_UI.instance.scenesArr[1].btnArr[i + btnLinkNum_Base].rightBtn2 = TVCtrl_UI.instance.scenesArr[1].btnArr[1].keyBtn;

                TVCtrl_UI.instance.scenesArr[1].btnArr[0].leftBtn = TVCtrl_UI.instance.scenesArr[1].btnArr[i + btnLinkNum_Base].keyBtn;
                TVCtrl_UI.instance.scenesArr[1].btnArr[1].leftBtn = TVCtrl_UI.instance.scenesArr[1].btnArr[i + btnLinkNum_Base].keyBtn;
            }
        }
    }

    IEnumerator GetElementTrans()
    {
        // Waits one frame before reading save data and looking up elements, then repeats Awake's
        // lock-sprite refresh.
        yield return 1;

        bool isUnlock = false;
        for (int i = 0; i < HeadBtns.Length; i++)
        {
            isUnlock = LoadingSaveData.GetInstance().roleDynamicData[(BaseCharacterID)(i + 1)].isUnlock;
            if (isUnlock)
            {
                HeadBtns[i].GetComponent<tk2dSprite>().SetSprite("CharacterHead_" + i);
            }
            else
            {
                HeadBtns[i].GetComponent<tk2dSprite>().SetSprite("CharacterHead_" + i + "_0");
            }
            HeadBtns[i].transform.FindChild("Lock").renderer.enabled = !isUnlock;
        }

        // Relies on Content having children named Element_0 to Element_{n-1}, one per head button.
        for (int i = 0; i < ElementTrans.Length; i++)
        {
            ElementTrans[i] = Content.FindChild("Element_" + i);
        }
        // GlobalData.RoleTypeNum is 1-based, hence the minus one.
        CurEmtNum = GlobalData.RoleTypeNum - 1;
        CharacterShow.instance.JugeSelectCharacter(CurEmtNum);

        // Snaps without a tween. For index 3 with the default spacing, Content's x is OffsetY.x -
        // 7.5.
        Content.localPosition = OffsetY - CurEmtNum * ElementOffsetPos;
        for (int i = 0; i < HeadBtns.Length; i++)
        {
            if (i == CurEmtNum)
            {
                HeadBtns[i].transform.localScale = Vector3.one * SelectHeadScale;
            }
            else
            {
                HeadBtns[i].transform.localScale = Vector3.one * InitHeadScale;
            }
        }
        CheckElementsScale();
    }

    void Update()
    {
        // Input is taken only while this object's SceneModuleMove has isShowOn and the scene
        // manager is not blocking exit or input.
        if (sceneModuleMove.isShowOn && !UISceneManager.refuseExitScene && !UISceneManager.refuseInput)
        {
            if (Input.GetMouseButtonDown(0)) { SlideBtnDown(); }
            if (Input.GetMouseButton(0) && IsClickDown) { SlideObj(); }
            if (Input.GetMouseButtonUp(0) && IsClickDown) { SlideBtnUp(); }
        }
    }

    //触屏控制_开始
    private void SlideBtnDown()
    {
        slideTime = 0f;
        BtnDownPos = Input.mousePosition;
        BtnInitWorldPos = (Vector2)Camera.main.ScreenToWorldPoint(BtnDownPos);
        // A drag starts only if the press falls inside ClickArea; otherwise IsClickDown stays
        // false and the held and release branches in Update are skipped.
        if (CheckClickPos(BtnInitWorldPos, ClickArea))
        {
            ObjInitPos = Content.localPosition;
            ObjSlidePos = ObjInitPos;
            // Stops any iTween running on Content so it does not fight the finger.
            iTween.Stop(Content.gameObject);
          
            IsClickDown = true;
        }
    }

    private void SlideObj()
    {
        slideTime += Time.deltaTime;
        BtnSlidePos = Input.mousePosition;
        BtnSlideWorldPos = (Vector2)Camera.main.ScreenToWorldPoint(BtnSlidePos);
        if (CheckClickPos(BtnSlideWorldPos, ClickArea))
        {
            // Content follows the finger's horizontal world-space offset only while the finger
            // stays inside ClickArea; leaving it freezes Content where it is.
            ObjSlidePos.x = ObjInitPos.x + (BtnSlideWorldPos.x - BtnInitWorldPos.x);
            Content.localPosition = ObjSlidePos;
        }

        // Once the finger moves more than 0.05 units, ClickArea's collider is switched on so it
        // sits over the head buttons during the drag.
        if (Mathf.Abs(BtnSlideWorldPos.x - BtnInitWorldPos.x) > 0.05f)//当滑动来临时，所有与角色显示的button点击失效
        {
            ClickArea.collider.enabled = true;
        }

        CheckElementsScale();
    }

    private void SlideBtnUp()
    {
        IsClickDown = false;
        ClickArea.collider.enabled = false;
        // Drags of 0.2 units or less snap back to the current head. Longer drags always move at
        // least one step. Dragging right 3 units gives (int)(-1.2) - 1 = -2; dragging left 1 unit
        // gives (int)(0.4) + 1 = 1.
        if (Mathf.Abs(BtnSlideWorldPos.x - BtnInitWorldPos.x) > 0.2f)
        {
            if (BtnSlideWorldPos.x - BtnInitWorldPos.x > 0)
            {
                BtnUpCheckPos((int)((BtnInitWorldPos.x - BtnSlideWorldPos.x) / ElementOffsetPos.x) - 1);
            }
            else
            {
                BtnUpCheckPos((int)((BtnInitWorldPos.x - BtnSlideWorldPos.x) / ElementOffsetPos.x) + 1);
            }
        }
        else
        {
            BtnUpCheckPos(0);
        }
    }

    private bool CheckClickPos(Vector3 ClickPoint, Transform LimitArea)
    {
        // Axis-aligned hit test against the renderer's bounds, centred on the transform's
        // position. Points exactly on the edge count as outside.
        if (Mathf.Abs(LimitArea.transform.position.x - ClickPoint.x) < LimitArea.renderer.bounds.size.x / 2)
        {
            if (Mathf.Abs(LimitArea.transform.position.y - ClickPoint.y) < LimitArea.renderer.bounds.size.y / 2)
            {
                return true;
            }
        }
        return false;
    }
    //触屏控制_结束

    private void HeadBtnClick(tk2dUIItem button)
    {
        for (int i = 0; i < HeadBtns.Length; i++)
        {
            if (button == HeadBtns[i])
            {
                // Clicking a head other than the current one recentres on it. Clicking the current
                // head only runs the selection action.
                if (CurEmtNum != i)
                {
                    CurEmtNum = i;
                    // After CheckCharacter doubles it, this gives a 0.5-second recentre.
                    slideTime = 0.25f;
                    CheckCharacter(0.5f, 0.15f);
                    CharacterAttribute_UI.instance.PitchOnBtnClick();
                }else
                {
                    CharacterAttribute_UI.instance.PitchOnBtnClick();
                }
                return;
            }
        }
    }

    public void SelecterCharacter(int index)
    {
        HeadBtnClick(HeadBtns[index]);
    }

    private void CheckCharacter(float time_1, float time_2)
    {
        // Duration is twice the drag time, clamped to 0.3 to 2 seconds: a 0.4-second drag tweens
        // for 0.8 seconds, and a tap gets 0.3.
        slideTime *= 2;
        if (slideTime <= 0.3f) 
        {
            slideTime = 0.3f;
        }
        else if (slideTime > 2.0f)
        {
            slideTime = 2.0f;
        }
        Vector3 pos = OffsetY - CurEmtNum * ElementOffsetPos;
        Util_zh.DoTweenKill(Content.gameObject, false);
        // SetUpdate(true) makes the tween ignore Time.timeScale. OnUpdate keeps the element scales
        // in step with Content every frame.
        Tween tw = Content.transform.DOLocalMove(pos, slideTime).SetUpdate(true).SetEase(Ease.OutCirc).OnUpdate(CheckElementsScale);
        for (int i = 0; i < HeadBtns.Length; i++)
        {
            if (i == CurEmtNum)
            {
                Util_zh.DoTweenHandle(mITweenType.ScaleTo, Ease.Linear, time_2, Vector3.one * SelectHeadScale, HeadBtns[i].gameObject, true);
            }
            else
            {
                Util_zh.DoTweenHandle(mITweenType.ScaleTo, Ease.Linear, time_2, Vector3.one * InitHeadScale, HeadBtns[i].gameObject, true);
            }
        }
    }


    public void ResetCharacter()
    {
        // Jumps straight to the selected role with no tween, as used when the page is shown again.
        CurEmtNum = CharacterShow.instance.SelectRoleNum;
        CharacterShow.instance.CurShowEleNum = CurEmtNum;
        Content.localPosition = OffsetY - CurEmtNum * ElementOffsetPos;
        CheckElementsScale();
        for (int i = 0; i < HeadBtns.Length; i++)
        {
            if (i == CurEmtNum)
            {
                HeadBtns[i].transform.localScale = Vector3.one * SelectHeadScale;
            }
            else
            {
                HeadBtns[i].transform.localScale = Vector3.one * InitHeadScale;
            }
        }
    }

    public void BtnUpCheckPos(int index)
    {
        // The setter already clamps the sum into range; CheckCharacter then animates Content to
        // the new index.
        CurEmtNum += index;
        if (CurEmtNum < 0)
        {
            CurEmtNum = 0;
        }
        else if (CurEmtNum > HeadBtns.Length - 1)
        {
            CurEmtNum = HeadBtns.Length - 1;
        }
        CheckCharacter(0.5f, 0.15f);
    }

    /// <summary>
    /// Handler for CharacterShow.SelectRoleNumEvent. It moves the check circle under the chosen
    /// head and switches from the click marker to the chosen marker.
    /// </summary>
    public void PitchOnCharacter(int index)
    {
        UISoundMgr.instance.PlayerBtnSound();
        CheckCircleTrans.parent = HeadBtns[index].transform;

        CheckCircleTrans.localScale = Vector3.one;
        CheckCircleTrans.localPosition = new Vector3(0f, -0.27f, -0.02f);


        clickPitchOnTrans.renderer.enabled = false;
        hasPitchOnTrans.renderer.enabled = true;

    }

    /// <summary>
    /// 设置显示小球的视觉效果，大显示比例大，小显示比例小
    /// </summary>
    private void CheckElementsScale()
    {
        float scale = 0f;
        for (int i = 0; i < ElementTrans.Length; i++)
        {
            ElementLocalPos = ElementTrans[i].transform.localPosition;
            // Distance is measured in world x from this object's centre. Within 2.5 units the
            // scale drops by 0.2 per unit (0 gives 0.68, 1 gives 0.48); beyond that it is fixed at
            // 0.255.
            if (Mathf.Abs(ElementTrans[i].position.x - transform.position.x) < 2.5f)
            {
                scale = 0.68f - Mathf.Abs(ElementTrans[i].position.x - transform.position.x) * 0.2f;
            }
            else
            {
                scale = 0.255f;
            }
            // Smaller elements are also lowered: scale 0.48 gives y = -0.12. z scale stays at
            // 0.01.
            ElementLocalPos.y = (scale - 0.68f) * 0.6f;
            ElementTrans[i].transform.localPosition = ElementLocalPos;
            ElementLocalScale.x = scale;
            ElementLocalScale.y = scale;
            ElementTrans[i].localScale = ElementLocalScale;
        }
    }
    public void ClickAreaButtonClick()
    {
        // Sends the centred head's index to CharacterShow, the same call used when the row is
        // first set up.
        CharacterShow.instance.JugeSelectCharacter(CurEmtNum);
    }
}
