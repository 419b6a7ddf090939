/*
 * Shows one sign-in day: its day-number sprite, the day's award icons and amounts, and either a
 * claim button or a state sprite chosen by SetProgress. A claim click is forwarded to
 * PrmFreshmanLogin.instance with the bar's index.
 */
using UnityEngine;


public class PrmFreshmanLoginTaskBar : PrmTaskBarMod{
	const int cycleDays = 7;//周期就为七天

	public tk2dSprite DayIndexText;

	void OnEnable(){
		getAwardBtn.OnClick += GetAward;
	}
	void OnDisable(){
		getAwardBtn.OnClick -= GetAward;
	}
	void GetAward(){
		PrmFreshmanLogin.instance.ReceiveBtnClick(barIndex);
	}

	void Start(){
		InitAward();
	}

	/// <summary>
	/// 初始化奖励图标以及奖励文本
	/// </summary>
	void InitAward(){
		// The owner sets the award list after spawning, so it is read here in Start. awardSprites
		// and awardNumTexts need at least as many slots as there are awards.
		for(int i = 0; i < attribute.awardList.Count; i++){
			awardSprites[i].gameObject.SetActive(true);
			string[] awardNameArr  = GetAwardManager.instance.GetAwardName(attribute.awardList[i]);

			awardSprites[i].SetSprite(awardNameArr[0]);

			// Coins, diamonds and manual show their amount; all other types show the second string
			// returned by GetAwardName.
			if(attribute.awardList[i].awardType == AwardType.coin || attribute.awardList[i].awardType == AwardType.diamond || attribute.awardList[i].awardType == AwardType.manual){
                awardNumTexts[i].text = attribute.awardList[i].awardNum.ToString();
			}else{
				awardNumTexts[i].text = awardNameArr[1];
			}
		}
	}

	public void SetIndex(int index){
		barIndex = index;

        // Index 0 shows day_1 and index 6 shows day_7.
        DayIndexText.SetSprite("day_" + (index + 1));
	}

	/// <summary>
	/// 刷新当前任务进度
	/// </summary>
	/// <param name="curVaule">当前值 为-1时表示奖励已经领取 </param>
	/// <param name="totalValue">总值</param>
	public void SetProgress(float curVaule,float totalValue = 0){
		if(totalValue == 0){
			totalValue = attribute.targetValue;
		}else{
			attribute.targetValue = totalValue;
		}
		
		if(curVaule >= 0 && curVaule < totalValue){
			attribute.curValue = curVaule;

			attribute.completeState = PrmTaskState.InProgress;
            // Disables both the click handler and the renderer, so the button can be neither seen
            // nor pressed.
            getAwardBtn.enabled = false;
            getAwardBtn.renderer.enabled = false;
            completeStateSprite.renderer.enabled = true;
            completeStateSprite.SetSprite("GetAwardState_-1");

		}else if(curVaule == totalValue){
			attribute.curValue = curVaule;

			attribute.completeState = PrmTaskState.CompleteNoGet;
            getAwardBtn.enabled = true;
            getAwardBtn.renderer.enabled = true;
            completeStateSprite.renderer.enabled = false;

		}else if(curVaule < 0){
			attribute.curValue = curVaule;

			attribute.completeState = PrmTaskState.CompleteGot;
            getAwardBtn.enabled = false;
            getAwardBtn.renderer.enabled = false;
            completeStateSprite.renderer.enabled = true;
            completeStateSprite.SetSprite("gotBtn");

			// Only claiming the seventh day (index 6) completes the promotion.
			if(barIndex+1 == cycleDays){
				PrmFreshmanLogin.instance.CompletePrm();
			}
		}
	}
}
