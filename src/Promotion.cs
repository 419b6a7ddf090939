/*
 * Base component for one promotion panel. AnalysisData fills the common fields from a server
 * dictionary and then calls InitData. Later server refreshes for the same ID replace the user data
 * and call FreshData. Subclasses override these hooks and ShowPanel. Setting CompleteNum updates
 * the hint dot on this panel's button and, through the manager, the overall hint.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;

public class Promotion : MonoBehaviour {
	public int PrmIndex;
	protected long prmID;			//活动ID
	protected int prmState;			//活动状态 1）开启 2）关闭
	protected int prmType;			//活动类型

	protected string prmName;		//活动名
	protected string prmTitle;		//活动标题
	protected string prmContent;	//活动说明
	protected DateTime startTime;	//开始时间戳
	protected DateTime endTime;		//结束时间戳
	protected object prmData;		//活动数据
	protected object userData;		//用户数据
	protected object extern_info;
	
	protected Dictionary<string,object> userDataDic;
	protected Dictionary<string,object> prmDataDic;

	public int completeNum;//完成数量

	// 完成数
	//用户Prm活动数据变更后判断，是否存在可完成任务或选项
	//用于显示Left Menu的NewMsgTip
	public int CompleteNum {
		get {
			return completeNum;
		}

		set {
			// Negative values are ignored entirely. PrmIndex indexes the manager's button list, so
			// it must match this panel's slot.
			if (value >= 0) {
				completeNum = value;
				PromotionManager.instance.JudgeShowNewHint ();
				if (completeNum > 0) {
					PromotionManager.instance.GetPrmBtnList ()[PrmIndex].transform.FindChild ("NewHint").renderer.enabled = true;
				} else {
					PromotionManager.instance.GetPrmBtnList ()[PrmIndex].transform.FindChild ("NewHint").renderer.enabled = false;
				}
			}
		}
	}

	void Start () {
		PrmDataSystem.SvrFreshData += JudgeFreshData;
	}

	void OnDestroy () {
		PrmDataSystem.SvrFreshData -= JudgeFreshData;
	}

	void JudgeFreshData (long id, Dictionary<string,object> userDT) {
		// Every instance receives every refresh event, and only the one whose prmID matches takes
		// the data.
		if (id == prmID) {
			userDataDic = userDT;
			FreshData ();
		}
	}

	public void AnalysisData (Dictionary<string,object> info, Dictionary<string,object> userDataInfo) {
		prmID = Convert.ToInt64(info["id"]);		//活动ID
		prmType = Convert.ToInt32(info["type"]);	//活动类型
		prmName = info["name"] as string;			//活动名
		prmTitle = info["title"] as string;			//活动标题
		prmContent = info["text"] as string;		//活动说明
		prmData = info["prmData"];					//活动数据
		userDataDic = userDataInfo;					//用户数据
		// prmData is turned back into a string and parsed as JSON, so its ToString must give JSON
		// text.
		prmDataDic = Json.Deserialize (prmData.ToString ()) as Dictionary<string,object>;
		int startTimer = Convert.ToInt32 (info["time"]);
		int endTimer = Convert.ToInt32 (info["timeout"]);		//活动起始及结束时间戳
		startTime = Util_zh.GetTimer (startTimer);
		endTime = Util_zh.GetTimer (endTimer);
		
		// Runs last, so overrides see every common field already filled.
		InitData ();
	}

	protected virtual void InitData () {
	}

	public virtual void ShowPanel (bool isShow) {}


	protected virtual void FreshData () {
	}

	public void CompletePrm () {
		prmState = 2; //本地做处理
		PrmDataSystem.FreshPrmStatedate (prmType, prmState);
	}

}
