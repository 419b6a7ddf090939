/*
 * Spawns friend and invite request bars from a pool and stacks them upward, reusing the first list
 * slot that is null or inactive. A request whose dbid and type match an active bar is dropped. In
 * TV mode each new bar switches the TV controller to the request dialog and takes button focus.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReqHintManager : MonoBehaviour {

	public enum ReqType {
		AddFriend,
		InviteFriend
	}
    
    //请求信息预设
    public ReqHint reqPre;

    ReqHint tempReq;
	float ReqPosY;								//请求信息动态Y坐标
	Vector3 createPos;
    
    //请求信息响应列表
    List<ReqHint> hintList = new List<ReqHint> ();

    float offset = 1.4f;
    float Init = -1.5f;

    public static ReqHintManager instance;

	/// <summary>
	/// Returns the live list itself, which ReqHint walks to find other requests when one closes.
	/// </summary>
	public List<ReqHint> GetHintList () {
		return hintList;
	}

    void Awake () {
        instance = this;
		reqPre.CreatePool ();
        createPos = new Vector3(1.8F, -1.5F, -2F);
    }
#region 供外部调用
    //创建提示信息
	public void AddFriendReq (string reqerName, long dbid) {
		CreateReq (ReqType.AddFriend, reqerName, dbid);
    }

	public void InviteFriendReq (string reqerName, long dbid) {
		CreateReq (ReqType.InviteFriend, reqerName, dbid);
	}
#endregion
	void CreateReq (ReqType reqType, string reqerName, long dbid) {

		// Only active bars count for the duplicate check, so the same request can appear again
		// once its bar is gone.
		for (int i = 0; i < hintList.Count; i ++) {
			if (hintList [i] != null && hintList [i].gameObject.activeSelf) {
				if (hintList[i].dbid == dbid && hintList[i].reqType == reqType) {
					return;
				}
			}
		}

		tempReq = reqPre.Spawn ();
		tempReq.transform.SetParent (transform);

		// reqType is set first because the reqerName setter picks the message text from it.
		tempReq.reqType = reqType;
		tempReq.reqerName = reqerName;
		tempReq.dbid = dbid;

		int posIndex = CheckPosIndex ();	//查找请求信息是第几个被创建的
		// Slot height is -1.5 + index × 1.4; for example, slot 1 gives y = -0.1.
		ReqPosY = Init + posIndex * offset;
		createPos.y = ReqPosY;

		tempReq.transform.localPosition = createPos;

		if (posIndex >= hintList.Count) {
			hintList.Add (tempReq);
		}else {
			hintList [posIndex] = tempReq;
		}

		if (GlobalData.isTVMode) {
			TVCtrl_UI.instance.SwitchScene ((int)SceneMgr.ReqDialog);
			TVCtrl_UI.instance.isReqPanel = true;
			SetTVBtn (tempReq);
		}
	}

	public void SetTVBtn (ReqHint reqHint) {
		// Focuses accept and links the dialog's two slots. The left slot holds refuse with accept
		// to its right; the right slot holds accept with refuse to its left.
		TVCtrl_UI.instance.SetCurBtn (reqHint.acceptBtn);
		TVCtrl_UI.instance.scenesArr [(int)SceneMgr.ReqDialog].btnArr [(int)TVCtrl_UI.BtnDir.Left].keyBtn = reqHint.refuseBtn;
		TVCtrl_UI.instance.scenesArr [(int)SceneMgr.ReqDialog].btnArr [(int)TVCtrl_UI.BtnDir.Left].rightBtn = reqHint.acceptBtn;
		TVCtrl_UI.instance.scenesArr [(int)SceneMgr.ReqDialog].btnArr [(int)TVCtrl_UI.BtnDir.Right].keyBtn = reqHint.acceptBtn;
		TVCtrl_UI.instance.scenesArr [(int)SceneMgr.ReqDialog].btnArr [(int)TVCtrl_UI.BtnDir.Right].leftBtn = reqHint.refuseBtn;
	}

#region 检测调用方法并索引到一个可用空位
	//使用方法查找子级列表的空位索引
	//单线程运行此方法，否则可能造成位置冲突
	int CheckPosIndex () {
		for (int i = 0; i < hintList.Count; i ++) {
			if (hintList [i] == null) {
				return i;
			}else {
				if (!hintList [i].gameObject.activeSelf) {
					return i;
				}
			}
		}
		
		return hintList.Count;
	}
#endregion
}
