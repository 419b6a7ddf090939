/*
 * Builds the arena first-place task list, with one bar per comma-separated target in prmDataDic
 * taskTgt. Each bar shows progress toward its target and has its own gift list. Saved progress
 * comes from userDataDic taskCur, where -1 marks a claimed bar, and unclaimed entries are capped
 * by the count in getFirstValue. Bars call back through the static instance to claim (GetAward) or
 * to preview gifts, and a claim writes the updated taskCur string back through PrmDataSystem.
 */
using UnityEngine;
using System.Collections.Generic;

//竞技场获得第一活动
public class PrmFirstInPVP : PrmTask {
	public Transform barContent;

	public int taskCount;

	private int[] taskTargetValueArr;
	private int[] taskCurValueArr;

	public PrmFirstInPVPTaskBar getFirstBarPre;
	private PrmFirstInPVPTaskBar[] getFirstBarArr;

	private Vector3 barInitPos = new Vector3(0,0.9f,0);
	private Vector2 barOffset = new Vector2(0, -0.93f);

	private int giveGiftValue;

	private List<List<Award>> giftList = new List<List<Award>>();

	public UIScrollableArea_zh scroll;

	public static PrmFirstInPVP instance;

	void Awake(){
		instance = this;
	}

	protected override void InitData(){
		giveGiftValue = System.Convert.ToInt32(userDataDic["getFirstValue"]);

		string taskTgtStr = prmDataDic["taskTgt"] as string;
		string taskCurStr = userDataDic["taskCur"] as string;

		string[] taskTgtArr = taskTgtStr.Split(',');
		string[] taskCurArr = taskCurStr.Split(',');

		// taskCur needs at least as many entries as taskTgt, and gift needs one entry per target,
		// because both are indexed by the same i.
		taskCount = taskTgtArr.Length;

		taskTargetValueArr = new int[taskCount];
		taskCurValueArr = new int[taskCount];
		getFirstBarArr = new PrmFirstInPVPTaskBar[taskCount];

		for(int i = 0; i < taskCount; i++){
			taskTargetValueArr[i] = int.Parse(taskTgtArr[i]);
			taskCurValueArr[i] = int.Parse(taskCurArr[i]);
		}

		List<object> tempList = prmDataDic["gift"] as List<object>;
		string tempStr = null;
		for(int i = 0; i < tempList.Count; i++){
			tempStr = MiniJSON.Json.Serialize(tempList[i]);
			List<Award> cur = new List<Award>();
			Dictionary<string, object> tempDic = Util_zh.JsonToDic(tempStr);
			foreach(string key in tempDic.Keys){
				Award temp = new Award();
				// Keys are parsed as floats and then truncated, so a key such as "3.0" still
				// yields type 3.
				temp.awardType = (AwardType)(int)(float.Parse(key));
				temp.awardNum = System.Convert.ToInt32(tempDic[key]);
				cur.Add(temp);
			}
			giftList.Add(cur);
		}
		
		HandleData();
	}

	private void HandleData(){
		InitPanel();
	}

	private void InitPanel(){
		PrmFirstInPVPTaskBar newBar = null;
		string taskNameStr = string.Empty;
		// Reset here because each bar's SetProgress adds one for every target that is reached but
		// not yet claimed.
		CompleteNum = 0;

		for(int i = 0; i < taskCount; i++){
			newBar = getFirstBarPre.Spawn<PrmFirstInPVPTaskBar>();
			newBar.transform.SetParent(barContent);
			// Bars stack downward; for example, bar 2 sits at y = 0.9 + 2 × -0.93 = -0.96.
			newBar.transform.localPosition = barInitPos + i * Vector3.up * barOffset.y;

			newBar.attribute.taskName = "竞技模式获得 "+ taskTargetValueArr[i] + " 次第一名";

			// Claimed entries (-1) are kept as they are; all others become min(count, target). For
			// example, count 4 with targets 1, 3, 5 gives 1, 3, 4.
			if(taskCurValueArr[i] >= 0){
				if(giveGiftValue >= taskTargetValueArr[i]){
					taskCurValueArr[i] = taskTargetValueArr[i];
				}else{
					taskCurValueArr[i] = giveGiftValue;
				}
			}

			newBar.SetIndex(i);
			newBar.SetProgress(taskCurValueArr[i],taskTargetValueArr[i]);
			newBar.attribute.awardList = giftList[i];
			getFirstBarArr[i] = newBar;
		}
		if(taskCount < 3){
			scroll.ContentLength = 1.01f;
		}else{
			// Fewer than three bars use 1.01; from three bars on, each extra bar adds 0.93, so
			// five bars give 1.07 + 1.86 = 2.93.
			scroll.ContentLength = 1.07f - barOffset.y*(taskCount-3);
		}
	}

	public void GetAward(int index){
		taskCurValueArr[index] = -1;
		CompleteNum--;
		// A total of 0 makes the bar reuse its stored target and take the claimed branch. That
		// branch ends the promotion once every entry is -1.
		getFirstBarArr[index].SetProgress(taskCurValueArr[index],0);

		PromotionManager.instance.OpenGetAwardPanel(giftList[index],true);

		string taskCurStr = string.Empty;
		for(int i = 0; i < taskCount; i++){
			taskCurStr += taskCurValueArr[i]+"," ;
		}

		// Drops the trailing comma, so "-1,3,4," becomes "-1,3,4"; this needs taskCount to be at
		// least 1.
		taskCurStr = taskCurStr.Remove(taskCurStr.Length-1);

		PrmDataSystem.FreshUserOtherData(prmType,"taskCur",taskCurStr);
	}

	public void GiftBoxBtnClick(int index,Vector3 pos){
		PromotionManager.instance.ShowGiftBoxInfoPanel(pos, giftList[index]);
	}

	public override void ShowPanel(bool isShow){
		if(isShow){
			transform.localPosition = Vector3.zero;
			
			if(taskCount < 3){
				scroll.ContentLength = 1.01f;
			}else{
				scroll.ContentLength = 1.07f - barOffset.y*(taskCount-3);
			}
		}else{
			transform.localPosition = Vector3.forward;
		}
	}

	public PrmFirstInPVPTaskBar[] GetBarArr(){
		return getFirstBarArr;
	}

	public int[] GetTaskCurValueArr(){
		return taskCurValueArr;
	}
}
