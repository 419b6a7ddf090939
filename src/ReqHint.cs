/*
 * Shows one friend-add or invite request bar with accept and refuse buttons. It slides in on
 * Start, and a click or a 30-second timeout slides it out and destroys it. reqType must be set
 * before reqerName, because the name setter builds the text from the type. In TV mode, closing
 * hands button focus to another open request or restores the previous TV scene.
 */
using UnityEngine;
using System.Collections;

public class ReqHint : MonoBehaviour {

	public ReqHintManager.ReqType reqType;

	string _reqerName;
	public string reqerName {
		get {
			return _reqerName;
		}
		set {
			_reqerName = value;
			// The message is built only for the two known types; any other value leaves the text
			// unchanged.
			if (reqType == ReqHintManager.ReqType.AddFriend) {
				msgText.text = "<color=#FF6347>" + _reqerName + "</color>" + " 请求添加好友";
			}else if (reqType == ReqHintManager.ReqType.InviteFriend) {
				msgText.text = "<color=#FF6347>" + _reqerName + "</color>" + " 邀请您一起游戏";
			}
		}
	}
	public long dbid;
	
	public TextMesh msgText;
	public tk2dUIItem acceptBtn, refuseBtn;

	/// <summary>
	/// Handlers are added on enable and removed on disable, so a reused object does not hold them
	/// twice.
	/// </summary>
	void OnEnable () {
		acceptBtn.OnClick += AcceptBtnClick;
		refuseBtn.OnClick += RefuseBtnClick;
	}

	void OnDisable () {
		acceptBtn.OnClick -= AcceptBtnClick;
		refuseBtn.OnClick -= RefuseBtnClick;
	}

	void Start () {
		UISoundMgr.instance.PlayNewHintSound ();
		ShowReqBar (true);
		StartCoroutine ("WaitForReycle");
	}

	IEnumerator WaitForReycle () {
		yield return new WaitForSeconds(30);
		ShowReqBar (false);
	}

	//显示或隐藏请求信息
	void ShowReqBar (bool isShow) {
		float distance = 4f;
		float time = 0.5f;
		if (isShow) {
			Util_zh.DoTweenHandle (mITweenType.MoveAdd, DG.Tweening.Ease.OutExpo, time, Vector3.left * distance, gameObject, false, 0F, null);
		}else {
			Vector3 tempV = Vector3.right * distance;
			Util_zh.DoTweenHandle (mITweenType.MoveAdd, DG.Tweening.Ease.OutExpo, time, tempV, gameObject, ReycleSelf);
			if (GlobalData.isTVMode) {
				Destr ();
			}
		}
	}

	//结束动效，销毁自身
	void ReycleSelf () {
		Object.Destroy (gameObject);
	}

	//电视版销毁时操作
	void Destr () {
		//清理场景上是否有多余请求
		System.Collections.Generic.List<ReqHint> tempList = ReqHintManager.instance.GetHintList ();
		if (tempList.Count > 1) {
			for (int i = 0; i < tempList.Count; i ++) {
				// Focus moves to the first other live request, and the TV scene is not restored
				// while one remains.
				if (tempList [i] != null && tempList [i] != this) {
					ReqHintManager.instance.SetTVBtn (tempList [i]);
					return;
				}
			}
		}
		TVCtrl_UI.instance.isReqPanel = false;
		TVCtrl_UI.instance.BackToPreSceneIndex ();
		TVCtrl_UI.instance.BackToPreBtn (new tk2dUIItem[]{acceptBtn, refuseBtn});
	}

	//同意请求
	void AcceptBtnClick () {
		UISoundMgr.instance.PlayerBtnSound ();
		if (reqType == ReqHintManager.ReqType.AddFriend) {
			FriendApplyManager.instance.ResponseAddFriendReq (dbid, 1);
		}else if (reqType == ReqHintManager.ReqType.InviteFriend ) {
			// An invite needs at least 3 energy. With less, the shortage event fires and the
			// return keeps the bar open.
			if (AccountInformation.Instance.Energy >= 3) {
				FriendManager.instance.ReqAcceptFriendInvite (dbid, 2);
			}else {
				AccountInformation.Instance.NoEnoughEvent (CurrencyType.Physical);
				return;
			}
		}
		ShowReqBar (false);

	}

	//拒绝请求
	void RefuseBtnClick () {
		UISoundMgr.instance.PlayerBtnSound ();
		if (reqType == ReqHintManager.ReqType.AddFriend) {
			FriendApplyManager.instance.ResponseAddFriendReq (dbid, 0);
		}else if (reqType == ReqHintManager.ReqType.InviteFriend ) {
			FriendManager.instance.ReqAcceptFriendInvite (dbid, 3);
		}
		ShowReqBar (false);
	}
}
