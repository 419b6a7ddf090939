/*
 * Shows the end-of-level result screen. Callers pass completed-task flags through OnEnd, and the
 * rank and battle numbers through StatResult, which starts a chain of coroutines. StatData decides
 * success from the star count and the rank, then runs either the success animation or the failure
 * animation. The success animation fades in the panel, sets the rank sprite and shows staggered
 * stars with particles and a shake. Both paths end by sliding resultBtn into view, and pressing it
 * quits through CameraMove_zh.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 关卡结束后的战况统计.
/// </summary>
public class LevelEndStat : MonoBehaviour {

	private GameObject Panel;
	private int killValue;      //击杀数
	private int deathValue;     //死亡数
	private float gameTime;     //游戏时间
	private int getStarValue;
	private int starNum;
	public tk2dSprite GameResult;
	
	public Transform[] StarSpriteTrans;
	public Transform starPanel;
	public tk2dSprite[] StarSprite;          //获取的任务星星数
	public ParticleSystem resultPanelBGParticle;
	public ParticleSystem starParticlePre;
	ParticleSystem starParticleObj;
	
	private int rankValue = 1;               //评价等级
	float expValue;
	float coinValue;
	
	public tk2dSprite RankNumSprite;
	public tk2dSprite SuccessfulTextSprite;
	public tk2dSprite LineSprite;
	public tk2dSprite DownLineSprite;
	
	bool isShowStar = false;
	tk2dSlicedSprite PanelBGSprite;
	
	CheckPointData checkPointData;
	
	MainCompetitionType mainCompetitionType ;
	List<MinorCompetitionType> minorCompetitionType;

	/// <summary>
	/// Assigned in Awake, so it points at the most recently awakened instance.
	/// </summary>
	public static LevelEndStat instance ;
	
	bool isSuccessful;
	
	/// <summary>
	/// Creates the pool that CreateStarEffect spawns from, and caches the panel and its BG sprite
	/// that the grade coroutines fade in.
	/// </summary>
	void Awake(){
		instance = this;
		ObjectPoolExtensions.CreatePool(starParticlePre);
		Panel = transform.FindChild("Panel").gameObject;
		PanelBGSprite = Panel.transform.FindChild("BG").GetComponent<tk2dSlicedSprite>();
	}

	public GameObject FailedPanel ;
	public GameObject FailedCup;

	public tk2dUIItem resultBtn ;

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable means a disabled screen ignores presses.
	/// </summary>
	void OnEnable(){
		resultBtn.OnDown += ResultBtnClick;
	}
	void OnDisable(){
		resultBtn.OnDown -= ResultBtnClick;
	}
	
	/// <summary>
	/// 战况统计结束
	/// </summary>
	public void OnEnd(bool[] isComplete){
		// Adds one per true flag to starNum without resetting it first. For example, flags {true,
		// false, true} on a fresh instance leave starNum at 2.
		for (int i = 0; i < isComplete.Length; i++){
			if(isComplete[i]){
				starNum++;
			}
		}
	}
	
	
	public void StatResult(int rank , int starNumber, 
	                       int killNum, int deathNum, float time, int skillcount, int mountCount){
		rankValue = rank;
		getStarValue = starNumber;
		killValue = killNum;
		deathValue = deathNum;
		gameTime = time;
		StartCoroutine(StatData());
	}

	IEnumerator StatData(){
		// Waits one frame before reading checkPointData and choosing the outcome.
		yield return 1;
		checkPointData = TaskShowManager.instance.GetCheckPointData();
		// Failure when no task star was earned or the rank value is 4 or higher. Rank 3 with one
		// star succeeds, and rank 4 with three stars fails.
		if(starNum == 0 || rankValue >= 4){
			isSuccessful = false;
		}else{
			isSuccessful = true;
		}

		if (isSuccessful) {
			StartCoroutine("ShowSuccessfulGrade" );
		} else {
			StartCoroutine("ShowFailedGrade");	
		}
	}

	IEnumerator ShowSuccessfulGrade(){
		// Both grade coroutines wait 4 s before anything appears on this panel.
		yield return new WaitForSeconds(4); 

		StatResultManager.instance.progress.gameObject.SetActive(false);
		Panel.SetActive(true);
		
		Util_zh.AlphaTo(PanelBGSprite.gameObject, 0, 0.6f, 0.5f);
		yield return new WaitForSeconds(0.4f); 
		
		starPanel.gameObject.SetActive(true);
		resultPanelBGParticle.Play();
		RankNumSprite.SetSprite("Rank_" + rankValue);
		
		Util_zh.DoTweenHandle(mITweenType.ScaleTo, Ease.OutBack, 0.3f, Vector3.one, starPanel.gameObject);
		yield return new WaitForSeconds(0.3f);
		
		// Capped at three, so ShowStar reads at most StarSprite[2] and StarSpriteTrans[2].
		if(starNum>3){
			starNum = 3;
		}
		StartCoroutine("ShowStar", starNum);
		// Waits 0.3 s per star, slightly longer than ShowStar's 0.25 s stagger plus one frame.
		// Three stars give 0.9 s against about 0.75 s of staggering.
		yield return new WaitForSeconds(0.3f * (starNum) );

		Util_zh.AlphaTo(SuccessfulTextSprite.gameObject, 0, 1, 0.3f);
		Util_zh.AlphaTo(LineSprite.gameObject, 0, 1, 0.3f);

		Util_zh.DoTweenHandle(mITweenType.ScaleTo, Ease.InBack, 0.5f, Vector3.one, SuccessfulTextSprite.gameObject);
		
		yield return new WaitForSeconds(0.7f);

		// Both result paths end by sliding the button three units left once their other tweens
		// have started.
		Util_zh.DoTweenHandle(mITweenType.MoveAdd, Ease.OutBack, 0.3f, Vector3.left * 3, resultBtn.gameObject);

		if(GlobalData.isTVMode){
			TVCtrl_Game.instance.SetCurBtn( resultBtn);
		}
	}

	IEnumerator ShowFailedGrade(){
		yield return new WaitForSeconds(4); 
		StatResultManager.instance.progress.gameObject.SetActive(false);
		Util_zh.AlphaTo(PanelBGSprite.gameObject, 0, 0.6f, 0.5f);


		Panel.SetActive(true);
		FailedPanel.SetActive(true);
		yield return new WaitForSeconds(0.3f); 
		Util_zh.AlphaTo(FailedCup.gameObject, 0, 1, 0.3f);
		Util_zh.DoTweenHandle(mITweenType.ScaleTo, Ease.OutBack, 0.3f, Vector3.one, FailedCup.gameObject);
	
		yield return new WaitForSeconds(0.2f); 
		Util_zh.DoTweenHandle(mITweenType.MoveAdd, Ease.OutBack, 0.3f, Vector3.left * 3, resultBtn.gameObject);

		if(GlobalData.isTVMode){
			TVCtrl_Game.instance.SetCurBtn( resultBtn);
		}
		
	}

	IEnumerator ShowStar(int StarNum) {
		isShowStar = true;
		yield return 1;
		// Each star is shown, faded in and tweened to the position and scale of its
		// StarSpriteTrans slot, 0.25 s apart.
		for(int i = 0; i < StarNum; i++){
			StarSprite[i].renderer.enabled = true;
			Util_zh.AlphaTo(StarSprite[i].gameObject, 0, 1, 0.15f);
			
			Util_zh.DoTweenHandle(mITweenType.MoveTo, Ease.InBack, 0.4f, StarSpriteTrans[i].localPosition, StarSprite[i].gameObject, true);
			Util_zh.DoTweenHandle(mITweenType.ScaleTo, Ease.InBack, 0.4f, StarSpriteTrans[i].localScale, StarSprite[i].gameObject);
			StartCoroutine("CreateStarEffect", i);
			
			yield return new WaitForSeconds(0.25f); 
		}
	}
	
	IEnumerator CreateStarEffect(int index) {
		// The 0.4 s delay matches the move and scale tweens, so the particles and the shake start
		// as each star lands.
		yield return new WaitForSeconds(0.4f); 
		
		// starParticleObj keeps only the latest spawn. Each particle is parented to its star's
		// target slot, 0.1 units along local -z.
		starParticleObj = starParticlePre.Spawn();
		starParticleObj.transform.SetParent (StarSpriteTrans [index]);
		starParticleObj.transform.localPosition = Vector3.back * 0.1f;
		
		Hashtable args = new Hashtable();
		args.Add("easeType", iTween.EaseType.easeInExpo);
		args.Add("time", 0.2f);
		args.Add("amount", Vector3.one * 0.1f);
		
		// Shakes this screen's own object by up to 0.1 units for 0.2 s.
		iTween.ShakePosition(gameObject, args);
	}

	void ResultBtnClick(){
		// Disabled first, so a repeated press cannot call Quit again.
		resultBtn.enabled = false;
		CameraMove_zh.Instance.Quit();
	}

}
