/*
 * Runs the cumulative friend-gifting promotion, with one bar per target in prmDataDic taskTgt.
 * Progress comes from the running total giveGiftValue and from saved per-bar values in userDataDic
 * taskCur, where -1 marks a claimed bar. While enabled, it listens to PrmDataSystem.UpdatePrmData
 * and, for its own prmType, adds to the total and re-renders every bar. Bars call GetAward and
 * GiftBoxBtnClick through the static instance, and GetAward writes the new taskCur string back
 * through PrmDataSystem.
 */
using UnityEngine;
using System.Collections.Generic;

//礼物赠送活动
public class PrmGiveGiftToFrd : PrmTask {
	public Transform barContent;
	public int taskCount;

	private int[] taskTargetValueArr;
	private int[] taskCurValueArr;

	public PrmGiveGiftToFrdTaskBar giveGiftBarPre;
	private PrmGiveGiftToFrdTaskBar[] giveGiftBarArr;

	private Vector3 barInitPos = new Vector3(0,0.9f,0);
	private Vector2 barOffset = new Vector2(0, -0.93f);

	private int giveGiftValue;

	private List<List<Award>> giftList = new List<List<Award>>();

	public UIScrollableArea_zh scroll;

	public static PrmGiveGiftToFrd instance;

	void Awake(){
		instance = this;
	}

	void OnEnable(){
		PrmDataSystem.UpdatePrmData += UpdatePrmData;
	}

	void OnDisable(){
		PrmDataSystem.UpdatePrmData -= UpdatePrmData;
	}

	private void UpdatePrmData(int type,float newData){
		// Events for other promotions arrive on the same delegate, so only the matching prmType is
		// handled.
		if(type == prmType){
			// newData is truncated to an int; for example, 2.7 adds 2.
			giveGiftValue += (int)newData;
			// Zeroed before every bar's SetProgress runs again, just as InitPanel does.
			CompleteNum = 0;
			for(int i = 0; i < taskCount; i++){
				// Claimed bars stay at -1; the others become min(total, target). For example, a
				// total of 7 with targets 5 and 10 gives 5 and 7.
				if(taskCurValueArr[i] >= 0){
					if(giveGiftValue >= taskTargetValueArr[i]){
						taskCurValueArr[i] = taskTargetValueArr[i];
					}else{
						taskCurValueArr[i] = giveGiftValue;
					}
				}
				giveGiftBarArr[i].SetProgress(taskCurValueArr[i],taskTargetValueArr[i]);
			}
		}
	}

	protected override void InitData(){
		giveGiftValue = System.Convert.ToInt32(userDataDic["giveGiftValue"]);

		string taskTgtStr = prmDataDic["taskTgt"] as string;
		string taskCurStr = userDataDic["taskCur"] as string;

		string[] taskTgtArr = taskTgtStr.Split(',');
		string[] taskCurArr = taskCurStr.Split(',');

		// taskCur needs at least taskCount entries, and gift needs one entry per target.
		taskCount = taskTgtArr.Length;

		taskTargetValueArr = new int[taskCount];
		taskCurValueArr = new int[taskCount];
		giveGiftBarArr = new PrmGiveGiftToFrdTaskBar[taskCount];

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
		PrmGiveGiftToFrdTaskBar newBar = null;
		CompleteNum = 0;

		for(int i = 0; i < taskCount; i++){
			newBar = giveGiftBarPre.Spawn<PrmGiveGiftToFrdTaskBar>();
			newBar.transform.SetParent(barContent);
			// Bar i sits at y = 0.9 - 0.93 × i; for example, bar 1 sits at -0.03.
			newBar.transform.localPosition = barInitPos + i * Vector3.up * barOffset.y;

			newBar.attribute.taskName = "累计赠送 "+ taskTargetValueArr[i] + " 礼包";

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
			giveGiftBarArr[i] = newBar;
		}
		if(taskCount < 3){
			scroll.ContentLength = 1.01f;
		}else{
			// Fewer than three bars use 1.01; from three bars on, each extra bar adds 0.93, so
			// four bars give 2.0.
			scroll.ContentLength = 1.07f - barOffset.y*(taskCount-3);
		}
	}

	public void GetAward(int index){
		// Marks the bar as claimed with -1 and removes it from CompleteNum before re-rendering it.
		taskCurValueArr[index] = -1;
		CompleteNum--;
		giveGiftBarArr[index].SetProgress(taskCurValueArr[index],0);

		PromotionManager.instance.OpenGetAwardPanel(giftList[index],true);

		string taskCurStr = string.Empty;
		for(int i = 0; i < taskCount; i++){
			taskCurStr += taskCurValueArr[i]+"," ;
		}

		// Drops the trailing comma, so "5,-1,7," becomes "5,-1,7".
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

	public PrmGiveGiftToFrdTaskBar[] GetBarArr(){
		return giveGiftBarArr;
	}

	public int[] GetTaskCurValueArr(){
		return taskCurValueArr;
	}
}
