/*
 * Shows one friend in the invite list, where a frame click toggles selection only while
 * FriendInviteManager is inviting. Each selection change, whether from a click or from JudgeInvite
 * with isCtrl set, is reported to AddOrDeleteInvite with the friend's id. The InviteFriend event
 * clears the mark and the selection without reporting. myComparer_FriendInvite orders bars by
 * dbID, ascending.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FriendInviteBar : MonoBehaviour
{
    private string _friendName; //好友名字 
    private int _level; //好友等级
    public int friendListIndex;
    public long dbID;
    public EasyFontTextMesh nameText;   //好友名字TextMesh
    public EasyFontTextMesh levelText;  //好友等级TextMesh
    public tk2dUIItem frameBtn; //好友按钮
    public tk2dSprite inviteSprite;
    private bool isInviting;    //是否正在邀请
    private bool isInvited; //该好友是否被选中
    public tk2dSprite headSprite;

    public string friendName
    {
        get
        {
            return _friendName;
        }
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

    public bool IsInvited
    {
        get { return isInvited; }

        set
        {
            isInvited = value;
            inviteSprite.renderer.enabled = isInvited;
        }
    }

    /// <summary>
    /// Set-only; a null value or a name without CharacterHead_ shows CharacterHead_0.
    /// </summary>
    public string headImg
    {
        set
        {
            if (value == null)
            {
                headSprite.SetSprite("CharacterHead_0");
            }
            else
            {
                if (value.Contains("CharacterHead_"))
                {
                    headSprite.SetSprite(value);
                }
                else
                {
                    headSprite.SetSprite("CharacterHead_0");
                }
            }
        }
    }

    void OnEnable()
    {
        frameBtn.OnClick += FrameBtnClick;
        FriendInviteManager.InviteFriend += InviteEvent;
    }

    void OnDisable()
    {
        frameBtn.OnClick -= FrameBtnClick;
        FriendInviteManager.InviteFriend -= InviteEvent;
    }

    /// <summary>
    /// Clears the selection locally only; AddOrDeleteInvite is not called here.
    /// </summary>
    private void InviteEvent(bool isInviting)
    {
        this.isInviting = isInviting;
        inviteSprite.renderer.enabled = false;
        if (IsInvited)
        {
            IsInvited = false;
        }
    }

    private void FrameBtnClick()
    {
        UISoundMgr.instance.PlayerBtnSound();

        JudgeInvite(false);
    }


    /// <summary>
    /// With isCtrl false, a click flips the current selection, but only during inviting. With
    /// isCtrl true, the given value is set even outside inviting. In both cases the resulting state
    /// is sent along with dbID.
    /// </summary>
    public void JudgeInvite(bool isCtrl, bool invited = false)
    {
        if (!isCtrl)
        {
            if (!FriendInviteManager.instance.IsInviting)
                return;

            IsInvited = !IsInvited;
        }
        else
        {
            IsInvited = invited;
        }
        FriendInviteManager.instance.AddOrDeleteInvite(IsInvited,dbID);
    }


}

#region 排序

class myComparer_FriendInvite : IComparer<FriendInviteBar>
{

    /// <summary>
    /// Sorts ascending by dbID, and equal ids compare as 0.
    /// </summary>
    public int Compare(FriendInviteBar x, FriendInviteBar y)
    {
        return x.dbID.CompareTo(y.dbID);
    }
}

#endregion
