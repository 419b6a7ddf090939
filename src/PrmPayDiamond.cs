/*
 * Tracks diamonds spent since a saved baseline against a list of spending targets, with one
 * spawned PrmPayDiamondTaskBar per target. InitData reads the targets, the saved per-task values
 * and the award lists, then builds the rows. The shared taskCurValueArr holds each task's
 * progress, with a negative entry marking a claimed award. Diamond updates from AccountInformation
 * refresh the rows. A claim writes -1, redraws that row and saves the array as a comma-joined
 * string.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;

public class PrmPayDiamond : PrmTask
{
	public static PrmPayDiamond instance;


	public Transform barContent;
	public int taskCount;
	/// <summary>
	/// Parsed from the comma list in prmDataDic "taskTgt"; its length sets taskCount.
	/// </summary>
	private int[] taskTargetValueArr;
	/// <summary>
	/// Entries of 0 or more are progress and are clamped to the target; -1 means the award was
	/// claimed.
	/// </summary>
	private int[] taskCurValueArr;

	public PrmPayDiamondTaskBar payDiamondBarPre;
	PrmPayDiamondTaskBar[] payDiamondBarArr;
	private Vector3 barInitPos = new Vector3 (0,0.9f,0);
	private Vector2 barOffset = new Vector2 (0, -0.93f);

	/// <summary>
	/// One award list per task, in the same order as the targets.
	/// </summary>
	List<List<Award>> giftList = new List<List<Award>> ();

	int payDiamondInitValue = 0;
	int payDiamondValue = 0;

	public UIScrollableArea_zh scroll;

	void Awake() {
		instance = this;
	}

	void OnEnable()
	{
		AccountInformation.Instance.ValueUpdateEvent += OnValueUpdateEventArgs;
	}
	
	void OnDisable()
	{
		AccountInformation.Instance.ValueUpdateEvent -= OnValueUpdateEventArgs;
	}

	protected override void InitData ()
	{
		// A negative stored baseline means none has been recorded yet. The current Diamonds_used
		// is then taken as the baseline and saved, so spending starts counting from now.
		payDiamondInitValue = Convert.ToInt32(userDataDic ["payDiamondInitValue"]);
		if (payDiamondInitValue < 0) {
			payDiamondInitValue = AccountInformation.Instance.Diamonds_used;
			PrmDataSystem.FreshUserOtherData (prmType, "payDiamondInitValue", payDiamondInitValue);
		}
		payDiamondValue = AccountInformation.Instance.Diamonds_used - payDiamondInitValue;
		string taskTargetValueStr = prmDataDic ["taskTgt"] as string;
		string taskCurValueStr = userDataDic ["taskCur"] as string;
		string[] taskTargetValueStrArr = taskTargetValueStr.Split (new char[]{','});
		string[] taskCurValueStrArr = taskCurValueStr.Split (new char[]{','});
		taskCount = taskTargetValueStrArr.Length;
		taskTargetValueArr = new int[taskCount];
		taskCurValueArr = new int[taskCount];
		payDiamondBarArr = new PrmPayDiamondTaskBar[taskCount];
		
		for(int i = 0; i < taskCount; i++) {
			taskTargetValueArr[i] = int.Parse(taskTargetValueStrArr[i]);
			// userDataDic "taskCur" must hold at least taskCount entries, or this index fails.
			taskCurValueArr[i] = int.Parse(taskCurValueStrArr[i]);
		}

		List < object > objectList = prmDataDic ["gift"] as List < object > ;
		string temp = null;
		for (int i = 0; i < objectList.Count; i ++) {
			temp = Json.Serialize (objectList [i]);
			List<Award> thisAwardList = new List<Award>();
			Dictionary<string, object> awardDic = Util_zh.JsonToDic(temp);
			foreach(string key in awardDic.Keys){
				Award award = new Award();
				// Keys are parsed as float and then cast, so a key "3" becomes AwardType 3.
				award.awardType = (AwardType)(int)(float.Parse(key));
				award.awardNum = Convert.ToInt32(awardDic[key]);
				thisAwardList.Add(award);
			}
			giftList.Add (thisAwardList);
		}

		HandleData ();
	}
	
	private void HandleData ()
	{
		InitPanel ();
	}
	
	void InitPanel ()
	{
		PrmPayDiamondTaskBar newBar = null;
		// Each row that reaches the target adds one inside SetProgress, so the count is rebuilt
		// from zero here.
		CompleteNum = 0;
		for (int i = 0; i < taskCount; i ++) {
			newBar = payDiamondBarPre.Spawn();
			newBar.transform.SetParent(barContent);
			// Row i sits at y = 0.9 - 0.93·i, so row 2 is at -0.96.
			newBar.transform.localPosition = barInitPos + i * Vector3.up * barOffset.y;
			newBar.attribute.taskName = "累计消耗 "+taskTargetValueArr[i]+" 钻石";
			// Claimed tasks keep -1. Others take min(spent, target): with 120 spent, a target of
			// 100 gets 100 and a target of 500 gets 120.
			if(taskCurValueArr[i] >= 0) {
				if(payDiamondValue >= taskTargetValueArr[i]) {
					taskCurValueArr[i] = taskTargetValueArr[i];
				} else{
					taskCurValueArr[i] = payDiamondValue;
				}
			}
			newBar.SetIndex(i);
			newBar.SetProgress(taskCurValueArr[i], taskTargetValueArr[i]);
			newBar.attribute.awardList = giftList[i];
			payDiamondBarArr[i] = newBar;
		}
		if(taskCount < 3) {
			scroll.ContentLength = 1.01f;
		}
		else {
			// With 5 tasks the length is 1.07 + 0.93·2 = 2.93.
			scroll.ContentLength = 1.07f - barOffset.y * (taskCount - 3);
		}
	}

	void OnValueUpdateEventArgs (object obj, ValueUpdateEventArgs valueUpdateEventArgs)
	{
		if(valueUpdateEventArgs.key == "Diamonds_used") {
			// Only a real change to Diamonds_used triggers a refresh; other keys are ignored.
			if(valueUpdateEventArgs.oldValue != valueUpdateEventArgs.newValue) {
				FreshPanelData();
			}
		} 
	}

	private void FreshPanelData()
	{
		payDiamondValue = AccountInformation.Instance.Diamonds_used - payDiamondInitValue;
		CompleteNum = 0;
		for (int i = 0; i < taskCount; i ++) {
			if(taskCurValueArr[i] >= 0) {
				if(payDiamondValue >= taskTargetValueArr[i]) {
					taskCurValueArr[i] = taskTargetValueArr[i];
				} else{
					taskCurValueArr[i] = payDiamondValue;
				}
			}
			payDiamondBarArr[i].SetProgress(taskCurValueArr[i], taskTargetValueArr[i]);
		}
	}

	public void GetAward(int index) {
		// Set before SetProgress so that its all-negative check sees this task as claimed.
		taskCurValueArr [index] = -1;
		CompleteNum --;
		payDiamondBarArr [index].SetProgress (taskCurValueArr[index]);
		PromotionManager.instance.OpenGetAwardPanel (giftList [index], true);
		string taskCurValueStr = string.Empty;
		for(int j = 0; j < taskCount; j ++) {
			taskCurValueStr = taskCurValueStr + taskCurValueArr[j] + ",";
		}
		// Drops the trailing comma: -1, 500 and 200 become "-1,500,200".
		taskCurValueStr = taskCurValueStr.Remove(taskCurValueStr.Length - 1);
		PrmDataSystem.FreshUserOtherData (prmType, "taskCur", taskCurValueStr);
	}

	public void GiftBoxBtnClick(int index, Vector3 pos) {
		PromotionManager.instance.ShowGiftBoxInfoPanel (pos, giftList [index]);
	}

	public override void ShowPanel (bool isShow)
	{
		if(isShow)
		{
			transform.localPosition = Vector3.zero;
			if(taskCount < 3) {
				scroll.ContentLength = 1.01f;
			}
			else {
				scroll.ContentLength = 1.07f - barOffset.y * (taskCount - 3);
			}
		}
		else
		{
			// Hiding moves the panel to z = 1 rather than deactivating it.
			transform.localPosition = Vector3.forward;
		}
	}

	public PrmPayDiamondTaskBar[] GetBarArr () {
		return payDiamondBarArr;
	}

	public int[] GetTaskCurValueArr () {
		return taskCurValueArr;
	}

}
