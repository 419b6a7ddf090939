/*
 * Moves a cursor between tk2d UI buttons with keyboard, remote or gamepad keys and presses the
 * selected button. Update's Input polling and OnGUI key events both feed the same direction, enter
 * and back handlers. SetDirBtn finds the selected button's BtnLink in the top bar or the current
 * scene's lists and takes its neighbour; SetCurBtn then moves the cursor and pushes the old button
 * onto a ten-entry history that BackToPreBtn reads. SwitchScene waits a frame, then rewires the
 * top bar for the new scene and picks its first button, while guide mode blocks or redirects most
 * input.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class TVCtrl_UI : MonoBehaviour
{
    /// <summary>
    /// Indices of the request dialog's two buttons in its scene's btnArr: refuse, accept.
    /// </summary>
    public enum BtnDir
    {
        Left,
        Right,
    }
    /// <summary>
    /// Cursor object; SetCurBtn reparents it under the selected button, and TVHandProtect replaces
    /// it with a copy when it is destroyed.
    /// </summary>
    public Transform TVCursorTrans;
    public tk2dUIItem _curBtn;
    /// <summary>
    /// When nothing is selected yet, the getter takes the keyBtn of the first non-null entry in the
    /// current scene's btnArr; the setter ignores null and the current value, so the selection
    /// can't be cleared through it.
    /// </summary>
    public tk2dUIItem curBtn
    {
        get
        {
            if (_curBtn == null)
            {
                for(int i = 0 ; i < scenesArr[curSceneIndex].btnArr.Count ;i++)
                {
                    if (scenesArr[curSceneIndex].btnArr[i] != null)
                    {
                        _curBtn = scenesArr[curSceneIndex].btnArr[i].keyBtn;
                        SetCurBtn(_curBtn);
                        return _curBtn;
                    }
                }
            }
            return _curBtn;
        }
        set
        {
            if (value != null && value != _curBtn)
            {
                _curBtn = value;
            }
        }
    }
    /// <summary>
    /// Previously selected buttons, newest first, capped at ten entries by InsertPreBtn; it may
    /// hold null or inactive buttons, which the readers skip.
    /// </summary>
    public List<tk2dUIItem> preBtnList = new List<tk2dUIItem>();

    private bool _acceptInput = true;
    public bool acceptInput
    {
        get{return _acceptInput;}
        // Also shows or hides the cursor, except while the guide is running, when the guide code
        // owns the cursor's visibility.
        set
        {
            _acceptInput = value;
            if (!GuideInUICtrl.isGuide)
            {
                TVCursorTrans.renderer.enabled = _acceptInput;
            }
        }
    }

    public int preSceneIndex;
    public int _curSceneIndex;
    public int curSceneIndex
    {
        get{return _curSceneIndex;}
        // preSceneIndex changes only when the value really changes, so setting the same scene
        // twice keeps the earlier previous scene.
        set
        {
            if (_curSceneIndex != value)
            {
                preSceneIndex = _curSceneIndex;
                _curSceneIndex = value;
            }
        }
    }

    /// <summary>
    /// Top bar links: entry 0's leftBtn and the downBtn of entries 0 to 3 (and 4 in scene 0) are
    /// rewritten by WaitSwitch on each scene change.
    /// </summary>
    public SceneBtnArr upBarBtnArr;

    [SerializeField]
    public List<SceneBtnArr> scenesArr;

    /// <summary>
    /// While true the back key does nothing.
    /// </summary>
    public bool isReqPanel;

    /// <summary>
    /// Set in Awake only in TV mode; outside it the object is destroyed and this stays unset.
    /// </summary>
    public static TVCtrl_UI instance;

    /// <summary>
    /// Only takes effect together with GuideInUICtrl.isGuide, which the input handlers check
    /// alongside it.
    /// </summary>
    bool isInGuide = false;

    Vector3 targetPos;
    /// <summary>
    /// Local offset from the selected button, derived from its BoxCollider centre; targetPos is the
    /// same point in world space.
    /// </summary>
    Vector3 offsetPos;

    float distance;

    /// <summary>
    /// True for 0.3 s after an enter press, blocking a repeat click.
    /// </summary>
    bool isEnterCD = false;
   

    /// <summary>
    /// Outside TV mode the whole object is destroyed and nothing else here runs; a guide step below
    /// 44 starts in guide mode with the cursor hidden.
    /// </summary>
    private void Awake()
    {
        if (!GlobalData.isTVMode)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
        TVCursorTrans.renderer.enabled = true;
        if (AccountInformation.Instance.guideStep < 44)
        {
            isInGuide = true;
            TVCursorTrans.renderer.enabled = false;
        }
            
        
    }

    /// <summary>
    /// The explicit renderer line hides the cursor even when the acceptInput setter skipped it
    /// because the guide flag was already set.
    /// </summary>
    public void StartGuide()
    {
        acceptInput = false;
        isInGuide = true;
        TVCursorTrans.renderer.enabled = false;
    }
    public void EndGuide()
    {
        acceptInput = true;
        isInGuide = false;
        TVCursorTrans.renderer.enabled = true;
    }
    // Use this for initialization
    private void Start()
    {
        // Starts the selection on the main scene's normal-mode button.
        SetCurBtn(MainSceneManager.instance.NormalModeBtn);
    }


    /// <summary>
    /// The else-if chain handles at most one key per frame, in the order left, right, up, down,
    /// enter, escape, so holding two keys acts on the first in that order.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A))
        {
            DirectionKeyClickDown(TVKey.left);
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
        {
            DirectionKeyClickDown(TVKey.right);
        }
        else if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
        {
            DirectionKeyClickDown(TVKey.up);
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
        {
            DirectionKeyClickDown(TVKey.down);

        }
        else if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Joystick1Button0) ||
            Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.JoystickButton10))
        {
            EnterKeyClickDown();
        }
        else if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackKeyClickDown();
        }
    }

    /// <summary>
    /// Second input path reading raw integer key codes from GUI key events; it calls the same
    /// handlers as Update, and a repeated enter within 0.3 s is absorbed by the enter cooldown.
    /// </summary>
    void OnGUI()
    {
        Event e = Event.current;
        if (e.isKey)
        {
            if (e.type == EventType.KeyDown)
            {
                //回车确认
                if ((int)e.keyCode == 10 || (int)e.keyCode == 23 || (int)e.keyCode == 66 || (int)e.keyCode == 271)
                {
                    EnterKeyClickDown();
                }

                //上
                else if ((int)e.keyCode == 19)
                {
                    DirectionKeyClickDown(TVKey.up);
                }

                //下
                else if ((int)e.keyCode == 20)
                {
                    DirectionKeyClickDown(TVKey.down);

                }
                //左
                else if ((int)e.keyCode == 21)
                {
                    DirectionKeyClickDown(TVKey.left);

                }
                //右
                else if ((int)e.keyCode == 22)
                {
                    DirectionKeyClickDown(TVKey.right);

                }
    
                //返回事件
                else if ((int)e.keyCode == 4)
                {
                    BackKeyClickDown();
                }
            }
        }
    }


    //返回到之前的界面按钮操作
    public void BackToPreBtn(int index)
    {
        if (index != -1)
        {
            if (preBtnList[index] != null && preBtnList[index] != curBtn && preBtnList[index].gameObject.activeInHierarchy)
            {
                // SetCurBtn pushes the button being left onto the front of the history, so going
                // back reorders it: history [B, A] with C selected becomes [C, B, A] with B
                // selected.
                SetCurBtn(preBtnList[index]);
                return;
            }
        }
        for (int i = 0; i < preBtnList.Count; i++)
        {
            if (preBtnList[i] != null && preBtnList[i] != curBtn && preBtnList[i].gameObject.activeInHierarchy)
            {
                SetCurBtn(preBtnList[i]);
                return;
            } 
        }
    }

    /// <summary>
    /// Same newest-first fallback scan as above, but never returns to any of the given buttons, for
    /// example those on a panel that is closing.
    /// </summary>
    public void BackToPreBtn(params tk2dUIItem[] btnArr)
    {
        List<tk2dUIItem> letterBtnList = new List<tk2dUIItem>(btnArr);
        for (int i = 0; i < preBtnList.Count; i++)
        {
            if (letterBtnList.Contains(preBtnList[i]))
                continue;
            if (preBtnList[i] != null && preBtnList[i] != curBtn && preBtnList[i].gameObject.activeInHierarchy)
            {
                SetCurBtn(preBtnList[i]);
                return;
            }
        }
    }

    /// <summary>
    /// Goes through SwitchScene, so the top bar is rewired and a start button picked a frame later.
    /// </summary>
    public void BackToPreScene()
    {
        SwitchScene(preSceneIndex);
    }

    /// <summary>
    /// Only swaps the index with no rewiring or reselection; because the setter stores the old
    /// value, calling it twice toggles between two scenes (current 3, previous 5 becomes current 5,
    /// previous 3).
    /// </summary>
    public void BackToPreSceneIndex()
    {
        curSceneIndex = preSceneIndex;
    }


    /// <summary>
    /// Started by name so it can be tracked as a named coroutine; TVHandProtect calls this after
    /// putting a new cursor in place.
    /// </summary>
    public void FreshCurBtn()
    {
        StartCoroutine("freshCurBtn");
    }
    IEnumerator freshCurBtn()
    {
        // Waits one frame before reactivating the cursor and reapplying the selection.
        yield return 1;
        TVCursorTrans.gameObject.SetActive(true);
        instance.SetCurBtn(instance.curBtn);
    }
    /// <summary>
    /// Does nothing for null or for the button already selected, so reselecting the same button
    /// neither moves the cursor nor touches the history.
    /// </summary>
    public void SetCurBtn(tk2dUIItem btn)
    {

        if (btn != null && btn != curBtn)
        {

            InsertPreBtn(curBtn);

            curBtn = btn;

            // Collider centre (1, 0.5) gives offset (1.25, 0.34, -0.5); the negative z places the
            // cursor in front of the button, and the button must carry a BoxCollider.
            offsetPos = new Vector3(btn.GetComponent<BoxCollider>().center.x + 0.25f,
                btn.GetComponent<BoxCollider>().center.y - 0.16f, -0.5f);

            targetPos = btn.transform.position + offsetPos;
            // Reparenting keeps the cursor's world position for now, so the distance and the tween
            // start from where it was on screen.
            TVCursorTrans.SetParent(btn.transform);

            TVCursorTrans.localScale = Vector3.one;
            TVCursorTrans.localEulerAngles = Vector3.one;
            distance = Vector3.Distance(TVCursorTrans.position, targetPos);

            // Within 10 units the cursor slides to offsetPos over 0.3 s with an OutCubic ease
            // after any running tween is killed; farther jumps, such as across screens, snap at
            // once.
            if (distance < 10f)
            {
                Util_zh.DoTweenKill(TVCursorTrans.gameObject, false);
                Util_zh.DoTweenHandle(mITweenType.MoveTo, DG.Tweening.Ease.OutCubic,
                    0.3f, offsetPos, TVCursorTrans.gameObject, true);
            }
            else
            {
                TVCursorTrans.localPosition = offsetPos;
            }
        }
    }

    /// <summary>
    /// Move-to-front insert: [A, B, C] with B inserted becomes [B, A, C]; an eleventh entry drops
    /// the oldest at index 10.
    /// </summary>
    private void InsertPreBtn(tk2dUIItem btn)
    {
        if (preBtnList.Contains(btn))
        {
            preBtnList.Remove(btn);
        }
        preBtnList.Insert(0, btn);
        if (preBtnList.Count > 10)
        {
            preBtnList.RemoveAt(10);
        }
    }

    /// <summary>
    /// Guide mode swallows direction keys, and acceptInput is checked next; the click sound plays
    /// before the move even if no neighbour exists.
    /// </summary>
    private void DirectionKeyClickDown(TVKey dirKey)
    {
        if (isInGuide && GuideInUICtrl.isGuide)
        {  
            return;
        }
        

        if (!acceptInput) return;

        UISoundMgr.instance.PlayerBtnSound();
        
        // In the ranking scene, up on the row at position 0 and down on the last data row return
        // early, so the cursor never leaves the rank list's ends.
        if(curSceneIndex == 7)
        {
            if (dirKey == TVKey.up)
            {
                int panelIndex = RankManager.instance.PanelIndex;


                List<RankBar> rankBarList = RankManager.instance.rankPanels[panelIndex].GetRankBarList();
                for (int i = 0; i < rankBarList.Count; i++)
                {
                    if (curBtn == rankBarList[i].infoBtn)
                    {
                        if (rankBarList[i].posIndex <= 0)
                        {
                            return;
                        }
                    }
                }
            }
            else if (dirKey == TVKey.down)
            {
                int panelIndex = RankManager.instance.PanelIndex;

                List<RankBar> rankBarList = RankManager.instance.rankPanels[panelIndex].GetRankBarList();
                for (int i = 0; i < rankBarList.Count; i++)
                {
                    if (curBtn == rankBarList[i].infoBtn)
                    {
                        if (rankBarList[i].posIndex >= RankManager.instance.rankPanels[panelIndex].GetDataBaseCount() - 1)
                        {
                            return;
                        }
                    }
                }
            }
        }


        // Moves the selection first; each block below then finds the new curBtn in its scene's
        // list and scrolls that list to its index.
        SetDirBtn(curSceneIndex, dirKey);


        #region  服装扩展
        // Dress panels 0 and 1 scroll by row on any direction: with lineCellNum 4, item 9 gives
        // row 9 / 4 = 2 by integer division.
        if (curSceneIndex == 8)
        {
            if(DressSceneManager.instance.curPanelNum == 0 || DressSceneManager.instance.curPanelNum == 1)
            {
                for (int i = 0; i < DressSceneManager.instance.DressMgrBaseArr[DressSceneManager.instance.curPanelNum].GetDressItemArr().Length; i++)
                {
                    if (curBtn == DressSceneManager.instance.DressMgrBaseArr[DressSceneManager.instance.curPanelNum].GetDressItemArr()[i].itemBtn)
                    {
                        DressSceneManager.instance.moveToValue(i / DressSceneManager.lineCellNum);
                    }
                }
            }
        }
        #endregion


        if (dirKey == TVKey.down || dirKey == TVKey.up)
        {
            #region 聊天扩展

            if(curSceneIndex == 0)
            {
                // The chat state picks the list directly when the panel is shown and is shifted by
                // 3 otherwise, so state 1 reads list 1 or list 4.
                int tabNum = 0;
                if (ChatPanelManager.instance.isShowPanel)
                {
                    tabNum = (int)ChatControl.instance.chatState;
                }
                else
                {
                    tabNum = 3 + (int)ChatControl.instance.chatState;
                }

                for (int i = 0; i < ChatControl.instance.GetChatBarListArr(tabNum).Count; i++)
                {
                    if (curBtn == ChatControl.instance.GetChatBarListArr(tabNum)[i].infoBtn)
                    {
                        ChatControl.instance.moveToValue(i);
                    }
                }
            }
            #endregion

            #region 属性扩展
            else if (curSceneIndex == 1)
            {
                for (int i = 0; i < CharacterAttribute_UI.instance.GetSkillUpGradeBtn().Length; i++)
                {
                    if (curBtn == CharacterAttribute_UI.instance.GetSkillUpGradeBtn()[i])
                    {
                        CharacterAttribute_UI.instance.moveToValue(i);
                    }
                }
            }
            #endregion

            #region 任务扩展
            else if(curSceneIndex == 2)
            {
                // Only task tabs 0 (daily) and 1 (growth) scroll; other tabs move the cursor
                // without scrolling.
                int tabNum = TaskSceneManager.instance.curPanelNum;
                if(tabNum == 0)
                {
                    for (int i = 0; i < TaskDailyMgr.instance.GetTaskBarList().Count; i++)
                    {
                        if (curBtn == TaskDailyMgr.instance.GetTaskBarList()[i].goFinishBtn)
                        {
                            TaskDailyMgr.instance.moveToValue(i);
                        }
                    }
                }
                else if(tabNum == 1)
                {
                    for (int i = 0; i < TaskGrowthMgr.instance.GetTaskBarList().Count; i++)
                    {
                        if (curBtn == TaskGrowthMgr.instance.GetTaskBarList()[i].goFinishBtn)
                        {
                            TaskGrowthMgr.instance.moveToValue(i);
                        }
                    }
                }
                
                    
            }
            #endregion

            #region 排行扩展
            else if(curSceneIndex == 7)
            {
                int panelIndex = (int)RankManager.instance.PanelIndex;
            
                List<RankBar> rankBarList = RankManager.instance.rankPanels[panelIndex].GetRankBarList();
                for (int i = 0; i < rankBarList.Count; i++)
                {
                    if (curBtn == rankBarList[i].infoBtn)
                    {
                        RankManager.instance.rankPanels[panelIndex].moveToValue(i);
                    }
                }
            }
            #endregion


            #region 邮件扩展
            else if (curSceneIndex == 12)
            {
                int tabNum = MailManager.instance.curPanelNum;
                for (int i = 0; i < MailManager.instance.MailPanels[tabNum].GetMailList().Count; i++)
                {
                    if (curBtn == MailManager.instance.MailPanels[tabNum].GetMailList()[i].checkBtn)
                    {
                        MailManager.instance.moveToValue(i);
                    }
                }
            }
            #endregion

            #region 好友扩展
            else if (curSceneIndex == 14)
            {
                // Each friend mode keeps its own list, and a friend row matches on any of its
                // buttons, so moving between a row's buttons keeps the scroll on that row.
                int panelIndex = FriendPanelControl.instance.CurPanelIndex;
                //好友面板
                if (panelIndex == (int)FriendMode.Friend)
                {

                    if (!FriendInviteManager.instance.IsInviting)
                    {
                        for (int i = 0; i < FriendManager.instance.GetFriendBarList().Count; i++)
                        {
                            if (curBtn == FriendManager.instance.GetFriendBarList()[i].frameBtn ||
                                curBtn == FriendManager.instance.GetFriendBarList()[i].deleteBtn ||
                                curBtn == FriendManager.instance.GetFriendBarList()[i].chatBtn ||
                                curBtn == FriendManager.instance.GetFriendBarList()[i].giftBtn
                                )
                            {
                                FriendManager.instance.moveToValue(i);
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < FriendInviteManager.instance.GetInviteList().Count; i++)
                        {
                            if (curBtn == FriendInviteManager.instance.GetInviteList()[i].frameBtn)
                            {
                                FriendInviteManager.instance.moveToValue(i);
                            }
                        }
                    }



                }
                //好友请求面板
                else if (panelIndex == (int)FriendMode.Request)
                {
                    for (int i = 0; i < FriendApplyManager.instance.GetFriendApplyList().Count; i++)
                    {
                        if (curBtn == FriendApplyManager.instance.GetFriendApplyList()[i].infoBtn ||
                            curBtn == FriendApplyManager.instance.GetFriendApplyList()[i].deleteBtn ||
                            curBtn == FriendApplyManager.instance.GetFriendApplyList()[i].checkBtn)
                        {
                            FriendApplyManager.instance.moveToValue(i);
                        }
                    }
                }
                //好友添加面板
                else if (panelIndex == (int)FriendMode.Add)
                {
                    for (int i = 0; i < FriendAddManager.instance.GetFriendAddList().Count; i++)
                    {
                        if (curBtn == FriendAddManager.instance.GetFriendAddList()[i].infoBtn ||
                            curBtn == FriendAddManager.instance.GetFriendAddList()[i].checkBtn)
                        {
                            FriendAddManager.instance.moveToValue(i);
                        }
                    }
                }
            }
            #endregion

            #region 签到扩展
            else if(curSceneIndex == 17)
            {
                // Skipped when the login panel instance doesn't exist.
                if (PrmFreshmanLogin.instance)
                {
                    for (int i = 0; i < PrmFreshmanLogin.instance.GetLoginBarArr().Length; i++)
                    {
                        if (curBtn == PrmFreshmanLogin.instance.GetLoginBarArr()[i].getAwardBtn)
                        {
                            PrmFreshmanLogin.instance.moveToValue(i);
                        }
                    }
                }
                
            }
            #endregion

        }
        else if (dirKey == TVKey.left || dirKey == TVKey.right)
        {
            #region 属性界面扩展
            // Left and right scroll horizontal lists instead: character heads, shop items, pets
            // and PVP options; in scene 12 this reads the PVP options, while up and down there
            // read the mail list.
            if (curSceneIndex == 1)
            {
                for (int i = 0; i < CharacterScroll.instance.GetHeadBtns().Length; i++)
                {
                    if (curBtn == CharacterScroll.instance.GetHeadBtns()[i])
                    {
                        CharacterScroll.instance.moveToValue(i);
                    }
                }
               
                
            }
            #endregion
            #region 购买界面扩展
            else if(curSceneIndex == 4)
            {
                // Shop panel 0 reads the diamond list and panel 1 the coin list; other panels
                // don't scroll.
                int panelIndex = ShopSceneManager.instance.curPanelNum;
                if(panelIndex == 0)
                {
                    for (int i = 0; i < ShopSceneManager.instance.diamondList.Count; i++)
                    {
                        if (curBtn == ShopSceneManager.instance.diamondList[i].btn)
                        {
                            ShopSceneManager.instance.moveToValue(i);
                        }
                    }
                }
                else if (panelIndex == 1)
                {
                    for (int i = 0; i < ShopSceneManager.instance.coinList.Count; i++)
                    {
                        if (curBtn == ShopSceneManager.instance.coinList[i].btn)
                        {
                            ShopSceneManager.instance.moveToValue(i);
                        }
                    }
                }
            }
            #endregion
            #region 宠物界面扩展
            else if(curSceneIndex == 9)
            {
                for (int i = 0; i < PetManager.instance.GetPetItemList().Count; i++)
                {
                    if (curBtn == PetManager.instance.GetPetItemList()[i].btn)
                    {
                        PetManager.instance.moveToValue(i);
                    }
                }
            }
            #endregion

            #region PVP扩展
            else if(curSceneIndex == 11)
            {
                for (int i = 0; i < PVPOptionMgr.instance.optionList.Count; i++)
                {
                    if (curBtn == PVPOptionMgr.instance.optionList[i].enterBtn)
                    {
                        PVPOptionMgr.instance.moveToValue(i);
                    }
                }
            }

            else if (curSceneIndex == 12)
            {
                for (int i = 0; i < PVPOptionMgr.instance.optionList.Count; i++)
                {
                    if (curBtn == PVPOptionMgr.instance.optionList[i].enterBtn)
                    {
                        PVPOptionMgr.instance.moveToValue(i);
                    }
                }
            }
            #endregion

        }
    }
    /// <summary>
    /// Started by EnterKeyClickDown after each click; the flag stays true for 0.3 s.
    /// </summary>
    IEnumerator WaitForEnterCD()
    {
        isEnterCD = true;
        yield return new WaitForSeconds(0.3f);
        isEnterCD = false;
    }

    /// <summary>
    /// The guide check comes before acceptInput because StartGuide turns acceptInput off, yet enter
    /// must still advance the guide.
    /// </summary>
    private void EnterKeyClickDown()
    {
        if (isInGuide && GuideInUICtrl.isGuide)
        {
            GuideEnterClick();
            return;
        }
        

        if (!acceptInput) return;

        // activeSelf checks only the button's own flag, not its parents; a disabled item, an
        // inactive one or a cooldown in progress ignores the press.
        if (curBtn.enabled && curBtn.gameObject.activeSelf && !isEnterCD)
        {
            curBtn.SimulateClick();
            StartCoroutine("WaitForEnterCD");
        }
    }

    /// <summary>
    /// The guide's target button takes priority over its dialog button; if neither is usable the
    /// press does nothing.
    /// </summary>
    void GuideEnterClick()
    {
        if (GuideInUICtrl.Instance.GetTargetBtn().enabled)
        {
            GuideInUICtrl.Instance.TargetBtnClick();
        }
        else if (GuideInUICtrl.Instance.GetDialogBtn().gameObject.activeSelf)
        {
            GuideInUICtrl.Instance.DialogBtnClick();
        }
    }

    private void BackKeyClickDown()
    {
        if (isInGuide && GuideInUICtrl.isGuide)
        {
            return;
        }

        // Back is also blocked while the request dialog is open.
        if (!acceptInput || isReqPanel) return;

        UISceneManager.Instance.EscapeBtnDown();
    }

    /// <summary>
    /// Searches the top bar first, then the scene's btnArr, then each btnArrs group; the first
    /// entry whose keyBtn is curBtn decides, and the method returns there even if that direction
    /// has no usable neighbour, so a button listed twice only uses its first link.
    /// </summary>
    private void SetDirBtn(int sceneIndex, TVKey dir)
    {
        tk2dUIItem tempBtn;
        for (int i = 0; i < upBarBtnArr.btnArr.Count; i++)
        {
            if (curBtn == upBarBtnArr.btnArr[i].keyBtn)
            {
                tempBtn = CheckDirBtn(upBarBtnArr.btnArr[i], dir);
                if (tempBtn != null)
                {
                    SetCurBtn(tempBtn);
                }
                return;
            }
        }

        // Scene entries may be null or lack a keyBtn and are skipped; top bar entries are read
        // without these checks.
        for (int i = 0; i < scenesArr[sceneIndex].btnArr.Count; i++)
        {
            if (scenesArr[sceneIndex].btnArr[i] == null)
                continue;
            if (scenesArr[sceneIndex].btnArr[i].keyBtn == null)
                continue;
            if (curBtn == scenesArr[sceneIndex].btnArr[i].keyBtn)
            {
                tempBtn = CheckDirBtn(scenesArr[sceneIndex].btnArr[i], dir);
                if (tempBtn != null)
                {
                    SetCurBtn(tempBtn);
                }
                return;
            }
        }

        // When curBtn is found in none of the lists, the selection stays unchanged.
        if (scenesArr[sceneIndex].btnArrs != null && scenesArr[sceneIndex].btnArrs.Length > 0)
        {
            for (int i = 0; i < scenesArr[sceneIndex].btnArrs.Length; i++)
            {
                for (int j = 0; j < scenesArr[sceneIndex].btnArrs[i].Count; j++)
                {
                    if (scenesArr[sceneIndex].btnArrs[i][j] == null)
                        continue;
                    if (scenesArr[sceneIndex].btnArrs[i][j].keyBtn == null)
                        continue;
                    if (curBtn == scenesArr[sceneIndex].btnArrs[i][j].keyBtn)
                    {
                        tempBtn = CheckDirBtn(scenesArr[sceneIndex].btnArrs[i][j], dir);
                        if (tempBtn != null)
                        {
                            SetCurBtn(tempBtn);
                        }
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each direction has a primary and a secondary neighbour; the secondary is used only when the
    /// primary is missing or inactive, and null means no move.
    /// </summary>
    private tk2dUIItem CheckDirBtn(BtnLink btnLint, TVKey dir)
    {
        if (dir == TVKey.up)
        {
            if (isBtnActive(btnLint.upBtn)) return btnLint.upBtn;
            if (isBtnActive(btnLint.upBtn2)) return btnLint.upBtn2;
        }
        else if (dir == TVKey.down)
        {
            if (isBtnActive(btnLint.downBtn)) return btnLint.downBtn;
            if (isBtnActive(btnLint.downBtn2)) return btnLint.downBtn2;
        }
        else if (dir == TVKey.left)
        {
            if (isBtnActive(btnLint.leftBtn)) return btnLint.leftBtn;
            if (isBtnActive(btnLint.leftBtn2)) return btnLint.leftBtn2;
        }
        else if (dir == TVKey.right)
        {
            if (isBtnActive(btnLint.rightBtn)) return btnLint.rightBtn;
            if (isBtnActive(btnLint.rightBtn2)) return btnLint.rightBtn2;
        }
        return null;
    }

    private bool isBtnActive(tk2dUIItem btn)
    {
        // activeInHierarchy treats a button under an inactive parent as unavailable.
        return btn != null && btn.gameObject.activeInHierarchy ? true : false;
    }

    //搜索所需要的UI元素按钮
    [SerializeField]
    public List<checkSwitchBtn> CheckSwitchBtnList;
    [System.Serializable]
    public class checkSwitchBtn
    {
        public int sceneKey;
        public int[] keyArr;
    }


    /// <summary>
    /// During the guide only the index changes, with no rewiring; otherwise any pending switch is
    /// stopped first, so of several quick calls only the last one applies.
    /// </summary>
    public void SwitchScene(int cur)
    {
        if (isInGuide && GuideInUICtrl.isGuide)
        {
            curSceneIndex = cur;
            return;
        }
        StopCoroutine("WaitSwitch");
        StartCoroutine("WaitSwitch", cur);
    }

    IEnumerator WaitSwitch(int cur)
    {
        // Waits one frame before reading the managers' page and panel state.
        yield return 1;
        curSceneIndex = cur;
        // Character pages 2, 3 and 4 map scene 1 to scenes 8, 9 and 10; after 0 → 1 → 8,
        // preSceneIndex is 1, so going back lands on 1 and is mapped again.
        if (curSceneIndex == 1)
        {
            if (CharacterSceneManager.instance.CurrentPageNum == 2)
            {
                curSceneIndex = 8;
            }
            else if (CharacterSceneManager.instance.CurrentPageNum == 3)
            {
                curSceneIndex = 9;
            }
            else if (CharacterSceneManager.instance.CurrentPageNum == 4)
            {
                curSceneIndex = 10;
            }
        }
        // Restores the default left link; scenes 0 and 11 override it below.
        upBarBtnArr.btnArr[0].leftBtn = UpBarManager.instance.BackBtn;
        for (int i = 0; i < CheckSwitchBtnList.Count; i++)
        {
            if (curSceneIndex == CheckSwitchBtnList[i].sceneKey)
            {
                for (int j = 0; j < CheckSwitchBtnList[i].keyArr.Length; j++)
                {
                    if (CheckSwitchBtnList[i].keyArr[j] >= 0)
                    {
                        // Example keyArr {2, -1, 5, 5, 0}: top bar 0 goes down to btnArr[2], top
                        // bar 1 is left alone, top bars 2 and 3 go to btnArr[5], then btnArr[0] is
                        // selected.
                        if (j < 4)
                        {
                            upBarBtnArr.btnArr[j].downBtn = scenesArr[curSceneIndex].btnArr[CheckSwitchBtnList[i].keyArr[j]].keyBtn;
                        }
                        else
                        {
                            SetCurBtn(scenesArr[curSceneIndex].btnArr[CheckSwitchBtnList[i].keyArr[j]].keyBtn);
                        }
                    }
                }
                
                // Only the first table entry for a scene is used.
                break;
            }
        }

        
        // These scene-specific selections run after the table, so their SetCurBtn picks the final
        // button.
        if(curSceneIndex == 0)
        {
            upBarBtnArr.btnArr[0].leftBtn = UpBarManager.instance.HeadBtn;
            upBarBtnArr.btnArr[4].downBtn = scenesArr[0].btnArr[10].keyBtn;
        }
        else if (curSceneIndex == 1)
        {
            // Character head buttons start at btnArr[8]: CurEmtNum 2 selects btnArr[10] and
            // scrolls the head list to 2.
            int index = CharacterScroll.instance.CurEmtNum + 8;
            SetCurBtn(scenesArr[1].btnArr[index].keyBtn);
            CharacterScroll.instance.moveToValue(CharacterScroll.instance.CurEmtNum);
        }
        else if (curSceneIndex == 2)
        {
            // In scenes 2, 4, 12 and 14 the tab buttons sit at the start of btnArr, so the open
            // panel's index selects its own tab.
            int index = TaskSceneManager.instance.curPanelNum;
            SetCurBtn(scenesArr[2].btnArr[index].keyBtn);
        }
        else if (curSceneIndex == 4)
        {
            int PanelIndex = ShopSceneManager.instance.curPanelNum;
            SetCurBtn(scenesArr[4].btnArr[PanelIndex].keyBtn);
        }
        else if (curSceneIndex == 9)
        {
            if (PetManager.instance.GetCurPet() != null)
            {
                // Pet buttons start at btnArr[3]: pet 1 selects btnArr[4]; with no current pet
                // btnArr[2] is selected instead.
                int index = PetManager.instance.GetCurPet().petNum + 3;
                SetCurBtn(scenesArr[9].btnArr[index].keyBtn);
                PetManager.instance.moveToValue(PetManager.instance.GetCurPet().petNum);
            }
            else
            {
                SetCurBtn(scenesArr[9].btnArr[2].keyBtn);
            }
        }
        else if (curSceneIndex == 11)
        {
            // Scene 11 has no left neighbour for the first top bar button.
            upBarBtnArr.btnArr[0].leftBtn = null;
        }
        else if (curSceneIndex == 12)
        {
            int PanelIndex = MailManager.instance.curPanelNum;
            SetCurBtn(scenesArr[12].btnArr[PanelIndex].keyBtn);
        }
        else if(curSceneIndex == 14)
        {
            
           
            int panelIndex = FriendPanelControl.instance.CurPanelIndex;

            SetCurBtn(scenesArr[14].btnArr[panelIndex].keyBtn);

        }
    }
}
