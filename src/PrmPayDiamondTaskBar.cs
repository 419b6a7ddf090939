/*
 * Drives one row of the PrmPayDiamond list. It shows a "spend N diamonds" task name, a progress
 * count and a clipped bar. Its claim and gift-box buttons call PrmPayDiamond.instance with
 * barIndex. SetProgress maps a value to a state: below the target is in progress, equal to it is
 * claimable, and negative means claimed.
 */
using UnityEngine;

public class PrmPayDiamondTaskBar : PrmTaskBarMod {
	
	public TextMesh taskNameText;
	public tk2dClippedSprite clip;
	public TextMesh progressText;
	public tk2dUIItem GiftBoxBtn;

	/// <summary>
	/// Paired with OnDisable so that a pooled bar that is respawned holds exactly one handler per
	/// button.
	/// </summary>
	void OnEnable() {
		getAwardBtn.OnClick += GetAward;
		GiftBoxBtn.OnClick += GiftBoxBtnClick; 
	}
	
	void OnDisable() {
		getAwardBtn.OnClick -= GetAward;
		GiftBoxBtn.OnClick -= GiftBoxBtnClick; 
	}
	
	void GetAward() {
		PrmPayDiamond.instance.GetAward (barIndex);
	}
	
	void Start () {
		// Runs after PrmPayDiamond has set attribute.taskName right after spawning, so the name is
		// ready here.
		InitAward ();
	}
	
	void InitAward() {
		taskNameText.text = attribute.taskName;
	}
	
	public void SetIndex(int index) {
		barIndex = index;
	}
	
	//完成状态(0未完成、1成功完成未领取、2成功完成已领取、-1是在进行)
	public void SetProgress(float curVaule, float totalValue = 0)
	{
		// Passing no total keeps the stored target, as PrmPayDiamond.GetAward does after writing
		// -1.
		if (totalValue == 0) {
			totalValue = attribute.targetValue;
		} else {
			attribute.targetValue = totalValue;
		}
		
		if (curVaule >= 0 && curVaule < totalValue) {
			
			attribute.curValue = curVaule;
			// The bar reads the previous row through the owner's array, so rows must be filled in
			// index order.
			if (barIndex > 0 && PrmPayDiamond.instance.GetBarArr()[barIndex - 1].attribute.completeState == PrmTaskState.NotComplete) {
				attribute.curValue = 0;
			}
			attribute.progessValue = attribute.curValue / attribute.targetValue;
			progressText.text = attribute.curValue  + "/" + attribute.targetValue;
			attribute.completeState = PrmTaskState.InProgress;
			getAwardBtn.gameObject.SetActive(false);
			completeStateSprite.renderer.enabled = true;
			completeStateSprite.SetSprite("GetAwardState_-1");
		}
		else if(curVaule == totalValue)
		{
			attribute.curValue = curVaule;
			attribute.progessValue = 1;
			progressText.text = attribute.targetValue + "/" + attribute.targetValue;
			attribute.completeState = PrmTaskState.CompleteNoGet;
			getAwardBtn.gameObject.SetActive(true);
			completeStateSprite.renderer.enabled = false;
			// PrmPayDiamond zeroes CompleteNum before every full redraw and lowers it on each
			// claim.
			PrmPayDiamond.instance.CompleteNum ++;
		}
		else if(curVaule < 0)
		{
			attribute.curValue = curVaule;
			attribute.progessValue = 1;
			progressText.text = attribute.targetValue + "/" + attribute.targetValue;
			attribute.completeState = PrmTaskState.CompleteGot;
			getAwardBtn.gameObject.SetActive(false);
			completeStateSprite.renderer.enabled = true;
			completeStateSprite.SetSprite("GetAwardState_1");
			// When all entries of the owner's taskCurValueArr are negative, the whole promotion is
			// finished through CompletePrm.
			if(System.Array.TrueForAll(PrmPayDiamond.instance.GetTaskCurValueArr(), v => v < 0))
			{
				PrmPayDiamond.instance.CompletePrm();
			}
		}
		// Progress 1 gives Rect(0,0,1,1), the full bar; 0.25 shows only the left quarter.
		clip.ClipRect = new Rect (attribute.progessValue - 1, 0, 1, 1);
	}
	
	void GiftBoxBtnClick() {
		PrmPayDiamond.instance.GiftBoxBtnClick (barIndex, GiftBoxBtn.transform.position);
	}
}
