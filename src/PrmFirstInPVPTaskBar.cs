/*
 * Shows one arena task bar: its name, a clipped progress fill, and either a claim button or a
 * state sprite. Claim and gift-box clicks are forwarded to PrmFirstInPVP.instance with the bar's
 * index.
 */
using UnityEngine;

public class PrmFirstInPVPTaskBar : PrmTaskBarMod {
	
	public TextMesh taskNameText;

	public tk2dClippedSprite clip;

	public TextMesh progressText;
	
	public tk2dUIItem GiftBoxBtn;

	void OnEnable(){
		getAwardBtn.OnClick += GetAward;
		GiftBoxBtn.OnClick += GiftBoxBtnClick;
	}
	void OnDisable(){
		getAwardBtn.OnClick -= GetAward;
		GiftBoxBtn.OnClick -= GiftBoxBtnClick;
	}
	void GetAward(){
		PrmFirstInPVP.instance.GetAward(barIndex);
	}
	
	void Start(){
		InitAward();
	}
	
	/// <summary>
	/// 初始化任务名称文本
	/// </summary>
	void InitAward(){
		// Depends on the owner having filled in attribute.taskName before Start runs.
		taskNameText.text = attribute.taskName;
	}
	
	public void SetIndex(int index){
		barIndex = index;
	}
	
	/// <summary>
	/// 刷新当前任务进度
	/// </summary>
	/// <param name="curVaule">当前值 为-1时表示奖励已经领取 </param>
	/// <param name="totalValue">总值</param>
	public void SetProgress(float curVaule,float totalValue = 0){
		// A total of 0 means keep the stored target; GetAward uses this to re-render a claimed
		// bar.
		if(totalValue == 0){
			totalValue = attribute.targetValue;
		}else{
			attribute.targetValue = totalValue;
		}

		if(curVaule >= 0 && curVaule < totalValue){
			attribute.curValue = curVaule;

			// While the previous bar is still in progress, this bar shows 0, so progress fills the
			// bars in order. Because it reads the previous bar's state, bars must be set from
			// index 0 upward.
			if(barIndex > 0 && PrmFirstInPVP.instance.GetBarArr()[barIndex-1].attribute.completeState == PrmTaskState.InProgress){
				attribute.curValue = 0;
			}

			attribute.progessValue = attribute.curValue/attribute.targetValue;

			progressText.text = attribute.curValue+"/"+attribute.targetValue ;

			attribute.completeState = PrmTaskState.InProgress;
			getAwardBtn.gameObject.SetActive(false);
            completeStateSprite.renderer.enabled = true;
            completeStateSprite.SetSprite("GetAwardState_-1");

		}else if(curVaule == totalValue){
			attribute.curValue = curVaule;

			attribute.progessValue = 1f;

			progressText.text = attribute.targetValue + "/" + attribute.targetValue;

			attribute.completeState = PrmTaskState.CompleteNoGet;
			getAwardBtn.gameObject.SetActive(true);
            completeStateSprite.renderer.enabled = false;

			// Each reached but unclaimed bar adds one to the owner's CompleteNum, and GetAward
			// takes it back off.
			PrmFirstInPVP.instance.CompleteNum++;


		}else if(curVaule < 0){
			attribute.curValue = curVaule;

			attribute.progessValue = 1f;

			progressText.text = attribute.targetValue+"/"+attribute.targetValue ;

			attribute.completeState = PrmTaskState.CompleteGot;
			getAwardBtn.gameObject.SetActive(false);
            completeStateSprite.renderer.enabled = true;
            completeStateSprite.SetSprite("GetAwardState_1");

			// Claiming the last unclaimed bar ends the whole promotion.
			if(System.Array.TrueForAll(PrmFirstInPVP.instance.GetTaskCurValueArr(), v => v < 0)){
				PrmFirstInPVP.instance.CompletePrm();
			}
		}
		// Shifts the clip window left by the missing fraction; for example, progress 0.4 gives x =
		// -0.6.
		clip.ClipRect = new Rect(attribute.progessValue-1,0,1,1);
	}

	void GiftBoxBtnClick(){
		PrmFirstInPVP.instance.GiftBoxBtnClick(barIndex,GiftBoxBtn.transform.position);
	}

}
