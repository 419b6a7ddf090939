/*
 * One friend-request bar: it slides in on Start, shows the requester's name and slides back out
 * either after five seconds or when a button is pressed, then destroys its own GameObject. The
 * accept and refuse buttons report dbID with status 1 or 0 to AddFriendHintMgr.instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class AddFriendItem : MonoBehaviour {
    public tk2dUIItem acceptBtn;
    public tk2dUIItem refuseBtn;

    string _reqerName;
    public string reqerName {
        get { return _reqerName; }
        // Setting the name rewrites msgText immediately, so msgText must be assigned before this
        // setter runs.
        set {
            _reqerName =  value;
            msgText.text = _reqerName + "请求添加您为好友";
        }
    }
    public long dbID;
    public EasyFontTextMesh msgText;

    /// <summary>
    /// Button handlers are attached only while the bar is enabled.
    /// </summary>
    void OnEnable() {
        acceptBtn.OnClick += AcceptBtnClick;
        refuseBtn.OnClick += RefuseBtnClick;
    }

    void OnDisable() {
        acceptBtn.OnClick -= AcceptBtnClick;
        refuseBtn.OnClick -= RefuseBtnClick;
    }

    void Start() {
        ShowReqBar(true);
        StartCoroutine("WaitForBack");
    }

    //5秒后自动隐藏
    IEnumerator WaitForBack() {
        yield return new WaitForSeconds(5);
        ShowReqBar(false);
    }

    /// <summary>
    /// The bar moves 3.42 units left to show and the same distance right to hide, so it ends where
    /// it spawned; only the hide tween passes ReycleSelf, which destroys the bar.
    /// </summary>
    void ShowReqBar(bool isShow) {
        float moveOffset = 3.42f;
        float tweenTime = 0.5f;
        if(isShow) {
            Util_zh.DoTweenHandle(mITweenType.MoveAdd, Ease.OutExpo, tweenTime, Vector3.left * moveOffset, gameObject, false, 0, null);
        } else {
            Util_zh.DoTweenHandle(mITweenType.MoveAdd, Ease.OutExpo, tweenTime, Vector3.right * moveOffset, gameObject, true, 0, ReycleSelf);
        }
    }

    void ReycleSelf() {
        Destroy(this.gameObject);
    }

    #region 按钮回调
    void AcceptBtnClick() {
        AddFriendHintMgr.instance.ResponseAddFriendReq(dbID, 1);
        // A button press and the five-second timer can each start a hide tween.
        ShowReqBar(false);
    }

    void RefuseBtnClick() {
        AddFriendHintMgr.instance.ResponseAddFriendReq(dbID, 0);
        ShowReqBar(false);
    }
    #endregion
}
