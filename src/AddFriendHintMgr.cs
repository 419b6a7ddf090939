/*
 * Shows incoming friend requests as stacked hint bars and sends the player's answer to the server.
 * While enabled it listens to FriendSystem.ApplyFriendReq. Each request, except in TV mode, spawns
 * an AddFriendItem from the pool, parents it here and places it in the first free slot of
 * hintList. When a bar's button is pressed, the item calls ResponseAddFriendReq through the static
 * instance, which forwards reject or accept to KBEMgr.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using KBEngine;

public class AddFriendHintMgr : MonoBehaviour {
    public AddFriendItem reqPre;

    AddFriendItem tempReq;

    float ReqPosY;
    /// <summary>
    /// Vertical gap between slots: slot i sits at InitY + i * offsetY.
    /// </summary>
    float offsetY = -1.03f;
    float InitY = -0.52f;
    Vector3 createPos;

    /// <summary>
    /// Assigned in Awake; every AddFriendItem reaches the manager through it.
    /// </summary>
    public static AddFriendHintMgr instance;
    List<AddFriendItem> hintList = new List<AddFriendItem>();

    void Awake() {
        instance = this;
        // The pool has to exist before AddFriendReq calls Spawn.
        ObjectPoolExtensions.CreatePool(reqPre);
        createPos = new Vector3(1.7f, InitY, 0);
    }

    void OnEnable() {
        FriendSystem.ApplyFriendReq += ApplyFriendReq;
    }

    void OnDisable() {
        FriendSystem.ApplyFriendReq -= ApplyFriendReq;
    }

    void ApplyFriendReq(FriendAddData applyData){
        if(GlobalData.isTVMode)
            return;
        AddFriendReq(applyData.name, applyData.dbID);
    }

    /// <summary>
    /// hintList里有空位，放在空位
    /// 没有空位，放在最后一位
    /// </summary>
    /// <returns></returns>
    int CheckPosIndex(){
        for (int i = 0; i < hintList.Count; i++)
        {
            // A destroyed item compares equal to null in Unity, so slots of bars that have
            // destroyed themselves or been deactivated are reused; with no such slot the result is
            // Count, which means append.
            if (hintList[i] == null || !hintList[i].gameObject.activeSelf)
                return i;
        }
        return hintList.Count;
    }

    /// <summary>
    /// 添加好友请求
    /// </summary>
    public void AddFriendReq(string reqerName,long dbID) {
        tempReq = ObjectPoolExtensions.Spawn(reqPre);
        tempReq.transform.SetParent(transform);
        tempReq.reqerName = reqerName;
        tempReq.dbID = dbID;

        int index = CheckPosIndex();

        // Example: index 2 gives -0.52 + 2 * -1.03 = -2.58.
        ReqPosY = InitY + index * offsetY;
        createPos.y = ReqPosY;
        tempReq.transform.localPosition = createPos;

        // An index equal to Count appends; a smaller index overwrites the freed slot.
        if(index >= hintList.Count)
            hintList.Add(tempReq);
        else
            hintList[index] = tempReq;

    }

    /// <summary>
    /// 适应UI界面的【接受】按钮或【忽略】按钮
    /// </summary>
    public void ResponseAddFriendReq(long dbID, int status){
        // Accepting someone who is already a friend only adds a warning; the pending entry is
        // still cleared and the accept still sent.
        if(status == 1 && FriendSystem.friendDBIDList.Contains(dbID))
            ReaddFriendWarningMsg(FriendSystem.friendInfoList[FriendSystem.friendDBIDList.IndexOf(dbID)].name);
        // 将后端好友申请信息清除
        for(int i = 0; i < FriendSystem.friendApplyList.Count; i++) {
            if(FriendSystem.friendApplyList[i].dbID == dbID)
                FriendSystem.friendApplyList.RemoveAt(i);
        }

        // 发送请求给后端
        if(status == 0) // 忽略
            MonoSingleton<KBEMgr>.Instance.reqFriendReject(dbID);
        else if(status == 1) // 添加
            MonoSingleton<KBEMgr>.Instance.reqFriendAccept(dbID);
    }

    void ReaddFriendWarningMsg(string name){
        UIHintManager.instance.CreateHint("您与 " + name + " 已是好友，无需重新添加!");
    }
}
