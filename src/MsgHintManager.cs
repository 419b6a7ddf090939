/*
 * Spawns message hints from a pool under this object and stacks them upward. Each new hint takes
 * the first list slot that is null or inactive, and its height comes from that slot's index.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MsgHintManager : MonoBehaviour {

	public MsgHint msgPre;

	MsgHint tempMsg;
	float lineOffset = 0.3f;						//一个换行增加的偏移
	List<MsgHint> hintList = new List<MsgHint> ();	//提示信息响应列表

	float msgPosY;									//提示信息动态Y坐标
	float offset = 1.4f;
	float Init = -1.8f;
	Vector3 createPos;

	public static MsgHintManager instance;

	void Awake () {
        instance = this;
		msgPre.CreatePool ();
		createPos = new Vector3 (1.8F, -1.8F, -2.05F);
	}

	#region 检测调用方法并索引到一个可用空位
	//使用方法查找子级列表的空位索引
	//单线程运行此方法，否则可能造成位置冲突
	int CheckPosIndex () {
		// Hints destroy themselves when done, and destroyed objects compare equal to null in
		// Unity, so their slots count as free again.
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

	//创建提示信息
	public void CreateMsg (string msgStr, string playerName = null) {

		tempMsg = msgPre.Spawn ();
		tempMsg.transform.SetParent (transform);

		tempMsg.SetMsg (msgStr, playerName);

		int posIndex = CheckPosIndex ();	//查找提示信息是第几个被创建的
		// Slot height is -1.8 + index × 1.4; for example, slot 2 gives y = 1.0.
		msgPosY = Init + posIndex * offset;
		createPos.y = msgPosY;

		tempMsg.transform.localPosition = createPos;

		if (posIndex >= hintList.Count) {
			hintList.Add (tempMsg);
		}else {
			hintList [posIndex] = tempMsg;
		}
	}
}
