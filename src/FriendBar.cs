/*
 * Shows one friend in the friend list: name, level, head image, online state and, while offline, a
 * time-since-offline text that refreshes every minute. Setting friendState, directly or through
 * SetState, picks the state icon, hides chat for offline friends, and starts or stops the offline
 * timer. The buttons open player info, delete the friend, start a chat or send a gift. In TV mode,
 * focus moves to the frame button after delete or gift because those buttons get hidden.
 */
using UnityEngine;
using System.Collections;

public class FriendBar : MonoBehaviour
{
    private FriendState _friendState;   //好友状态
    private string _friendName; //好友名字
    private int _level; //好友等级
    public int friendListIndex;
    public long dbID;
    public int offlineTime;

    public EasyFontTextMesh nameText;   //好友名字TextMesh
    public EasyFontTextMesh offlineText;    //离线时间TextMesh
    public tk2dSprite stateSprite;  //好友状态精灵
    public EasyFontTextMesh levelText;  //好友等级TextMesh
    public tk2dUIItem frameBtn; //好友按钮
    public tk2dUIItem deleteBtn;    //删除按钮
    public tk2dUIItem chatBtn;  //聊天按钮
    public tk2dUIItem giftBtn;  //赠送按钮
    private bool hasGiveGift;   //是否送过礼物
    public tk2dSprite BG;
    public tk2dSprite inviteSprite;
    private bool isInviting;    //是否正在邀请
    private bool isInvited; //该好友是否被选中
    public tk2dSprite headSprite;
    private string _headImg;


    /// <summary>
    /// Chat visibility is first set from the inviting flag, then hidden again for offline friends.
    /// HideOfflineText stops any running timer before Offline starts a new one, so repeated Offline
    /// sets keep a single timer.
    /// </summary>
    public FriendState friendState
    {
        get { return _friendState; }
        set
        {
            _friendState = value;
            chatBtn.gameObject.SetActive(!isInviting);
            switch (_friendState)
            {
                case FriendState.Online:
                    stateSprite.SetSprite("online");
                    HideOfflineText();
                    break;
                case FriendState.InGame:
                    stateSprite.SetSprite("inGame");
                    HideOfflineText();
                    break;
                case FriendState.Offline:
                    stateSprite.SetSprite("login");
                    chatBtn.gameObject.SetActive(false);
                    HideOfflineText();
                    StartCoroutine("OfflineCount");
                    break;
                default:
                    stateSprite.SetSprite("login");
                    break;
            }
        }
    }

    /// <summary>
    /// 获取好友状态
    /// </summary>
    /// <returns></returns>
    public int getState()
    {
        return (int)friendState;
    }


    /// <summary>
    /// Maps server state codes: 0 is offline, 1 online and 2 in game; any other value is treated as
    /// offline.
    /// </summary>
    public void SetState(int state)
    {
        switch (state)
        {
            case 0: friendState = FriendState.Offline;
                break;
            case 1: friendState = FriendState.Online;
                break;
            case 2: friendState = FriendState.InGame;
                break;
            default: friendState = FriendState.Offline;
                break;
        }
    }

    public string friendName
    {
        get { return _friendName; }
        set
        {
            _friendName = value;
            nameText.text = _friendName;
        }
    }


    public int level
    {
        get { return _level; }
        set
        {
            _level = value;
            levelText.text = "Lv." + _level;
        }
    }


    /// <summary>
    /// The gift button is visible only while no gift has been given.
    /// </summary>
    public bool HasGiveGift
    {
        get { return hasGiveGift; }
        set
        {
            hasGiveGift = value;
            giftBtn.gameObject.SetActive(!hasGiveGift);
        }
    }

    /// <summary>
    /// Selection shows the invite mark and switches the background between FriendBarBG_1 and
    /// FriendBarBG_0.
    /// </summary>
    public bool IsInvited
    {
        get { return isInvited; }
        set
        {
            isInvited = value;
            inviteSprite.renderer.enabled = isInvited;
            if (isInvited)
            {
                BG.SetSprite("FriendBarBG_1");
            }
            else
            {
                BG.SetSprite("FriendBarBG_0");
            }
        }
    }

    /// <summary>
    /// A null value, or one not containing CharacterHead_, falls back to CharacterHead_0 for both
    /// the stored name and the sprite; CharacterHead_3 is kept as is.
    /// </summary>
    public string headImg
    {
        get { return _headImg; }
        set
        {
            if (value == null)
            {
                _headImg = "CharacterHead_0";
                headSprite.SetSprite("CharacterHead_0");
            }
            else
            {
                if (value.Contains("CharacterHead_"))
                {
                    _headImg = value;
                    headSprite.SetSprite(value);
                }
                else
                {
                    _headImg = "CharacterHead_0";
                    headSprite.SetSprite("CharacterHead_0");
                }
            }
        }
    }

    /// <summary>
    /// Click handlers are attached only while this component is enabled.
    /// </summary>
    void OnEnable()
    {
        frameBtn.OnClick += FrameBtnClick;
        deleteBtn.OnClick += DeleteBtnClick;
        chatBtn.OnClick += ChatBtnClick;
        giftBtn.OnClick += GiftBtnClick;
    }

    void OnDisable()
    {
        frameBtn.OnClick -= FrameBtnClick;
        deleteBtn.OnClick -= DeleteBtnClick;
        chatBtn.OnClick -= ChatBtnClick;
        giftBtn.OnClick -= GiftBtnClick;
    }

    /// <summary>
    /// While inviting, the state icon and delete button are hidden. Outside inviting, chat shows
    /// only for a friend who is not offline and gift only if none was given. Any selection is
    /// cleared.
    /// </summary>
    private void InviteEvent(bool isInviting)
    {
        this.isInviting = isInviting;
        stateSprite.renderer.enabled = !isInviting;
        deleteBtn.gameObject.SetActive(!isInviting);
        if (friendState == FriendState.Offline || isInviting)
        {
            chatBtn.gameObject.SetActive(false);
        }
        else
        {
            chatBtn.gameObject.SetActive(true);
        }

        if (HasGiveGift || isInviting)
        {
            giftBtn.gameObject.SetActive(false);
        }
        else
        {
            giftBtn.gameObject.SetActive(true);
        }

        inviteSprite.renderer.enabled = false;
        BG.SetSprite("FriendBarBG_0");
        if (IsInvited)
        {
            IsInvited = false;
        }
    }

    private void FrameBtnClick()
    {
        UISoundMgr.instance.PlayerBtnSound();

        ShowPlayerInfoMgr.Instance.ReqPlayerInfo(dbID);
    }


    private void DeleteBtnClick()
    {
        UISoundMgr.instance.PlayerBtnSound();

        // Ids 1, 2 and 3 are refused with a hint, and no request is sent for them.
        if (dbID == 1 || dbID == 2 || dbID == 3)
        {
            UIHintManager.instance.CreateHint("无法删除该好友!");
            return;
        }
        FriendManager.instance.ReqDeleteFriend(dbID);
        // The delete button is hidden at once, which is why TV focus is moved to the frame button.
        deleteBtn.gameObject.SetActive(false);
        if (GlobalData.isTVMode)
        {
            TVCtrl_UI.instance.SetCurBtn(frameBtn);
        }
    }

    private void ChatBtnClick()
    {
        UISoundMgr.instance.PlayerBtnSound();
        // Passes the friend's id and name on, then closes the friend panel.
        FriendManager.TriggerSelectFriend(dbID,friendName);
        FriendPanelControl.instance.ClosePanel();
    }

    private void GiftBtnClick()
    {
        UISoundMgr.instance.PlayerBtnSound();

        FriendManager.instance.ReqFriendBless(dbID);
        // Marks the gift as given, which hides the gift button until HasGiveGift is set back to
        // false.
        HasGiveGift = true;

        if (GlobalData.isTVMode)
        {
            TVCtrl_UI.instance.SetCurBtn(frameBtn);
        }
    }

    private void HideOfflineText()
    {
        StopCoroutine("OfflineCount");
        offlineText.text = string.Empty;
    }


    //刷新离线时间
    private void FreshOfflineText()
    {
        offlineText.text = GetOfflineStr();
    }
    
    /// <summary>
    /// Takes the seconds since going offline as NetTime minus offlineTime and buckets them into
    /// just now, minutes, hours, days, 30-day months and 365-day years. For example, 7500 s is 125
    /// minutes, or 2.08 hours, and reads 2 小时前; 45 days reads 1 个月前; a negative difference is under
    /// a minute and reads 刚刚.
    /// </summary>
    private string GetOfflineStr()
    {
        int allSec = MonoSingleton<KBEMgr>.Instance.NetTime - offlineTime;    //客户端与服务器端的时间差
        System.TimeSpan timeSpan = new System.TimeSpan(0, 0, allSec);

        if (timeSpan.TotalMinutes < 1)
        {
            return "刚刚";
        }
        else if (timeSpan.TotalMinutes < 60)
        {
            int minute = (int)timeSpan.TotalMinutes;
            return string.Format("{0} 分钟前", minute);
        }
        else if (timeSpan.TotalHours < 24)
        {
            int hour = (int)timeSpan.TotalHours;
            return string.Format("{0} 小时前", hour);
        }
        else if (timeSpan.Days < 30)
        {
            int day = (int)timeSpan.TotalDays;
            return string.Format("{0} 天前", day);
        }
        else if (timeSpan.Days < 365)
        {
            int month = (int)(timeSpan.TotalDays / 30);
            return string.Format("{0} 个月前", month);
        }
        else
        {
            int year = (int)(timeSpan.TotalDays / 365);
            return string.Format("{0} 年前", year);
        }
    }

    //离线时间计时
    private IEnumerator OfflineCount()
    {
        // Fills the text at once, then refreshes it every 60 seconds until the state leaves
        // Offline or HideOfflineText stops the coroutine.
        FreshOfflineText();
        while (friendState == FriendState.Offline)
        {
            yield return new WaitForSeconds(60);
            FreshOfflineText();
        }
    }
}
