/*
 * Runs the in-game tutorial. Triggers call Dialog with a step number, which places the two
 * registered AIs and picks the action for the next input. It then pauses play with Time.timeScale
 * 0 and slides in a guider text panel. A screen click (CheckNextAct) or a tap on the highlighted
 * target button (TargetBtnClick) resumes time, hides the panel and makes the player jump, release
 * a skill or release a pet. An unscaled-time lock and the isClickEnable flag block input while the
 * panel animates in, and frame counters in Update delay the target button and the TV button strip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
public class GuideInGameCtrl : MonoBehaviour 
{
	/// <summary>
	/// Action run on the next accepted input: jumps come from screen clicks in CheckNextAct, the
	/// release types from the target button in TargetBtnClick, and DiableAct and NoAct run nothing.
	/// </summary>
	public enum ActType
	{
		DiableAct = 0,
		NoAct,
		JumpOnce,
		JumpDouble,
		PetRelease,
		SkillRelease_1,
		SkillRelease_2
	}
	
	private CharacterControlOfMianPlayer playerCtrl;
	private List<GuideAIControl> AIList = new List<GuideAIControl>();
	private GameObject MaskBG;
	private tk2dUIItem targetBtn;
	private Transform targetBtnMask;
	private Transform finger;
	private Transform guider;
	private Transform guiderBG;
	private EasyFontTextMesh guiderWordText;
	private tk2dSprite guiderHead;
	private bool isLose;
	private static GuideInGameCtrl instance;
	public ActType nextAct;
	private bool isClickEnable;
	/// <summary>
	/// Indexed by dialogIndex to pick the guider head sprite "person_N"; it has one entry per
	/// dialog, so it must stay as long as dialogArr.
	/// </summary>
	private int[] headIndex = new int[]{1,0,0,1,1,1,1,0,0,1,1,0,1,1,1,1,0,1};

	//计时器
	private bool isCount;
	/// <summary>
	/// Real-time input lock: while isCount is set, clicks and target-button taps are ignored until
	/// countTime reaches targetTime.
	/// </summary>
	private float countTime;
	private float targetTime;

	private int dialogIndex;

	/// <summary>
	/// Dialog texts indexed by the step number passed to Dialog; Awake replaces them with the
	/// TV-mode texts.
	/// </summary>
	private string[] dialogArr =  new string[]
		{
			"欢迎来到跑酷世界，和我一起体验跑酷新玩法吧！",//0
			"哇，前方好大一个坑，快点击屏幕任意位置跳过去吧！",
			"前方有岔道，我们从上面走，点击任意地方进行跳跃",
			"还不够高，再次点击进行二段跳！",
			"前方出现加速带，快利用加速带超过对手！",//4
			"这是技能球，不同角色可以获得不同的技能，快来试试运气吧！",
			"哇！运气不错，是一个精灵球，让他们尝尝厉害，点击图标就可以释放了！",
			"糟糕！你有危险，快释放滑板技能，满级的滑板技能可额外获得一层护盾哦！",
			"你已经没有护盾了，不过不用担心，你可以通过跳跃躲避一些技能，快跳起来吧！",
			"还不够高，再跳一次，秀出你的操作！",//9
			"糟糕！她要释放必杀技了",
			"你被击杀了，不过不用担心，死亡后可以自动复活，这个仇我们一定会报的！",
			"真给力，你获得了必杀技，释放技能让他们尝尝厉害！",
			"小樱召唤了坐骑，每个坐骑都有各自的专属技能！",
			"通过吃掉星星获取能量，能量条在这里显示，点击跳跃来吃到更多的星星吧！",//14
			"再次点击进行二段跳！",
			"集满能量后就可以释放坐骑了，快点击坐骑图标吧！",
			"就是现在，再次点击图标可释放坐骑技能，感受技能的威力吧！"//17
	};
	/// <summary>
	/// Frame counters that idle at 30. ShowTargetBtn resets showDialogCount to 0 and ShowTVFinger
	/// resets showTVCount to 0. Update then counts them up to 10 and 3 frames before showing the
	/// target button or the TV button strip.
	/// </summary>
	private int showDialogCount = 30;
	private int showTVCount = 30;

	// 回到菜单
	private tk2dUIItem backBtn;

	//2Dtoolkit UI手指图标大小
	private Vector3 fingerOffsetScale = new Vector3(0.01f,0.01f,0);
	/// <summary>
	/// The finger pulses between these two scales, changing by fingerOffsetScale each frame; going
	/// from 1.0 down to 0.8 takes 20 frames.
	/// </summary>
	private Vector3 fingerSmallScale = new Vector3(0.8f,0.8f,1);
	private Vector3 fingerInitScale = Vector3.one;

	//TV 按钮 处理
	private Transform tvBtnContent;
	private tk2dUIItem[] tvBtns;
	/// <summary>
	/// Pre-incremented on each PetRelease tap, so the first pet release passes 1 and the second
	/// passes 2.
	/// </summary>
	private int isMount = 0;

	public tk2dUIItem GetTargetBtn()
	{
		return this.targetBtn;
	}

	private string DialogHandle(string str){
		return Util_zh.TextOfNewline(this.guiderWordText, str, 630);
	}


	/// <summary>
	/// Loaded from the Guide/GuideInGameCtrl prefab in Resources on first access and cached; later
	/// calls return the cached component.
	/// </summary>
	public static GuideInGameCtrl Instance
	{
		get
		{
			if (GuideInGameCtrl.instance == null)
			{
				GameObject tempObj = Instantiate(Resources.Load("Guide/GuideInGameCtrl")) as GameObject;
				GuideInGameCtrl.instance = tempObj.GetComponent<GuideInGameCtrl>(); 
			}
			return GuideInGameCtrl.instance;
		}
	}
	/// <summary>
	/// AIs are addressed by registration order: AIJump, GetSkill and ReleasePet map AI number n to
	/// AIList[n-1], and CheckPos needs at least two entries.
	/// </summary>
	public void AddAI(GuideAIControl ai){
		this.AIList.Add(ai);
	}
	void Awake()
	{
		BoxCollider boxTrigger = this.gameObject.AddComponent<BoxCollider>();
		boxTrigger.isTrigger = true;
		boxTrigger.size = new Vector3(12,7,0);

		this.MaskBG = transform.FindChild("MaskBG").gameObject;
		this.targetBtn = transform.FindChild("TargetBtn").GetComponent<tk2dUIItem>();
		this.targetBtnMask = transform.FindChild("TargetBtnMask");
		this.finger = transform.FindChild("Finger");

		this.guider = transform.FindChild("guider");
		this.guiderBG = transform.FindChild("guiderBG");

		this.guiderWordText = this.guider.FindChild("wordText").GetComponent<EasyFontTextMesh>();
		this.guiderHead = this.guider.FindChild("head").GetComponent<tk2dSprite>();

		this.backBtn = transform.FindChild("backBtn").GetComponent<tk2dUIItem>();

		// TV mode swaps in texts that name remote keys and collects the five buttons TVBtn_0 to
		// TVBtn_4 for ShowTVFinger to index. Outside TV mode tvBtns stays null, so the TV-only
		// paths must stay behind isTVMode.
		if (GlobalData.isTVMode)
		{
			SetTVDialogStr();
			this.tvBtnContent = transform.FindChild("Anchor (MiddleLeft)/TVBtnContent");
			this.tvBtnContent.gameObject.SetActive(true);
			this.tvBtns = new tk2dUIItem[5];
			for (int tvBtn = 0; tvBtn < this.tvBtns.Length; tvBtn++)
			{
				this.tvBtns[tvBtn] = this.tvBtnContent.FindChild("TVBtn_"+tvBtn).GetComponent<tk2dUIItem>();
			}
		}

	}

	private void SetTVDialogStr()
	{
		this.dialogArr =  new string[]
		{
			"欢迎来到跑酷世界，和我一起体验跑酷新玩法吧！（点击OK键继续）",//0
			"哇，前方好大一个坑，快点击‘OK键’跳过去吧！",
			"前方有岔道，我们从上面走，点击‘OK键’进行跳跃",
			"还不够高，再次点击‘OK键’进行二段跳！",
			"前方出现加速带，快利用加速带超过对手！（点击OK键继续）",//4
				
			"这是技能球，不同角色可以获得不同的技能，快来试试运气吧！（点击OK键继续）",
			"哇！运气不错，是一个精灵球，让他们尝尝厉害，点击‘左键’就可以释放了！",
			"糟糕！你有危险，快点击‘左键’释放滑板技能，满级的滑板技能可额外获得一层护盾哦！",
			"你已经没有护盾了，不过不用担心，你可以通过跳跃躲避一些技能，快点击‘OK键’跳起来吧！",
			"还不够高，再次点击‘OK键’进行二段跳，秀出你的操作！",//9
				
			"糟糕！她要释放必杀技了（点击OK键继续）",
			"你被击杀了，不过不用担心，死亡后可以自动复活，这个仇我们一定会报的！（点击OK键继续）",
			"真给力，你获得了必杀技，点击‘左键’释放技能让他们尝尝厉害！",
			"小樱召唤了坐骑，每个坐骑都有各自的专属技能！（点击OK键继续）",
			"通过吃掉星星获取能量，能量条在这里显示，点击‘OK键’跳跃来吃到更多的星星吧！",//14
				
			"再次点击‘OK键’进行二段跳！",
			"集满能量后就可以释放坐骑了，快点击‘上键’释放坐骑吧！",
			"就是现在，再次点击‘上键’可以释放坐骑技能，感受技能的威力吧！"//17
		};
	}

	void Start () 
	{
		this.playerCtrl = CharacterControlOfMianPlayer.instance;
		this.isClickEnable  = true;

		this.targetBtn.gameObject.SetActive(false);

		//暂时屏蔽玩家操作
		CharacterMainPlayrtInputAndOutput.instance.petBtn.enabled = false;
		CharacterMainPlayrtInputAndOutput.instance.petBtn.gameObject.SetActive(false);

		CharacterMainPlayrtInputAndOutput.instance.jumpBtn.enabled = false;
		CharacterMainPlayrtInputAndOutput.instance.skillBtn.enabled = false;
		CharacterMainPlayrtInputAndOutput.instance._SkillBtn.enabled = false;

		// The opening dialog uses slide index 1, so the guider slides in from the right.
		this.ShowDialog(DialogHandle(this.dialogArr[0]), 1);

		if (GlobalData.isTVMode)
		{
			this.showTVCount = 0;
			ShowTVFinger(4);
		}


		// ShowDialog above has just paused time; setting it back to 1 keeps the run moving during
		// the opening dialog.
		Time.timeScale = 1;
		GameManager.intance.EndRun += OnEnd;
	}
	
	void OnEnable()
	{
		// Handlers attach on enable and detach on disable, so a disabled guide ignores taps.
		this.targetBtn.OnClick += TargetBtnClick;
		this.backBtn.OnClick += BackBtnClick;
	}
	void OnDisable()
	{
		this.targetBtn.OnClick -= TargetBtnClick;
		this.backBtn.OnClick -= BackBtnClick;
	}

	/// <summary>
	/// Acts only while the camera's back-menu button is visible, which WaitForShowBackBtn turns on
	/// after the run ends. Both buttons are hidden before quitting, so a second tap does nothing.
	/// </summary>
	private void BackBtnClick()
	{
		//直接回菜单
		if (CameraMove_zh.Instance.backMenuBtn.gameObject.activeSelf)
		{
			CameraMove_zh.Instance.backMenuBtn.gameObject.SetActive(false);
			this.backBtn.gameObject.SetActive(false);
			CameraMove_zh.Instance.Quit();

		}
	}

	void OnDestroy()
	{
		GameManager.intance.EndRun -= OnEnd;
	}

	// 结束
	private void OnEnd()
	{
		// Marks the tutorial as passed with guideStep 1 and schedules the back buttons.
		AccountInformation.Instance.guideStep = 1;
		StartCoroutine("WaitForShowBackBtn");
	}

	private IEnumerator WaitForShowBackBtn()
	{
		// WaitForSeconds counts scaled time, so the 8 seconds only elapse while Time.timeScale is
		// above 0.
		yield return new WaitForSeconds(8);
		this.backBtn.gameObject.SetActive(true);
		CameraMove_zh.Instance.backMenuBtn.gameObject.SetActive(true);
	}


	void Update()
	{
		//强制跳转
		if(Input.GetMouseButtonDown(0))
		{
			// Every left click or touch goes through CheckNextAct, which rejects it while the
			// panel animates, the lock runs or a target button is showing.
			CheckNextAct();
		}

		#region 2DToolkit Finger
		// isLose selects the direction: the finger shrinks to fingerSmallScale, then grows back to
		// fingerInitScale, clamping at each end.
		if(this.finger.gameObject.activeSelf){
			if(this.isLose){
				this.finger.transform.localScale -= this.fingerOffsetScale;
				if(this.finger.transform.localScale.x <= this.fingerSmallScale.x){
					this.isLose = false;
					this.finger.transform.localScale = this.fingerSmallScale;
				}
			}else{
				this.finger.transform.localScale += this.fingerOffsetScale;
				if(this.finger.transform.localScale.x >= this.fingerInitScale.x){
					this.isLose = true;
					this.finger.transform.localScale = this.fingerInitScale;
				}	
			}
		}

		#region 挂机手指动画
		// Ten frames after ShowTargetBtn resets the counter, the target button, its mask and the
		// finger appear. HideTargetBtn's 0.1 s wait runs on scaled time, so while a dialog holds
		// time at 0 they stay up until a tap resumes play.
		if(this.showDialogCount < 10)
		{
			this.showDialogCount++;
			if (this.showDialogCount == 10)
			{
				this.targetBtn.gameObject.SetActive(true);
				this.targetBtnMask.gameObject.SetActive(true);
				this.finger.gameObject.SetActive(true);
				StartCoroutine(HideTargetBtn());
			}
		}
		#endregion

		#region TV 挂机手指动画
		// Three frames after ShowTVFinger, the TV button strip is shown again.
		if(this.showTVCount < 3)
		{
			this.showTVCount++;
			if (this.showTVCount == 3)
			{
				this.tvBtnContent.gameObject.SetActive(true);
			}
		}
		#endregion




		#endregion

		// Uses unscaled time so the lock expires even while a dialog holds Time.timeScale at 0.
		if (this.isCount) {
			this.countTime += Time.unscaledDeltaTime;	
			if (this.countTime >= this.targetTime) {
				EndCountTime();
			}
		}
	}


	/// <summary>
	/// Accepted only after the guider has slid in (isClickEnable), when no target button is waiting
	/// for a tap and the lock has expired. It resumes time, hides the panel and runs a pending one-
	/// or two-stage jump. It then clears nextAct to DiableAct, so a later click only resumes play
	/// and hides the panel.
	/// </summary>
	public void CheckNextAct(){
		if(this.isClickEnable && !this.targetBtn.gameObject.activeSelf && !this.isCount){
			Time.timeScale = 1;
			HideGuider();
			if(this.nextAct == ActType.NoAct){
			}else if(this.nextAct == ActType.JumpOnce){
				this.Jump(1);
			}else if(this.nextAct == ActType.JumpDouble){
				this.Jump(2);
			}
			this.nextAct = ActType.DiableAct;

			if (GlobalData.isTVMode)
			{
				StartCoroutine(HideTVBtn());
			}

		}
	}

	/// <summary>
	/// A running lock is kept unless stopPreCount is set. For example, Dialog(5) calls
	/// CameraMoveTo, which starts a 0.6 s lock, so the 0.4 s request from ShowText is ignored and
	/// input stays locked for 0.6 s.
	/// </summary>
	private void StartCountTime(float time, bool stopPreCount = false){
		if (!isCount || stopPreCount) {
			EndCountTime ();
			this.countTime = 0;
			this.targetTime = time;	
			this.isCount = true;
		}
	}
	private void EndCountTime(){
		this.countTime = 0;
		this.targetTime = 0;	
		this.isCount = false;
	}

	/// <summary>
	/// Unlike CheckNextAct, this tests only the lock and not isClickEnable. It resumes time, hides
	/// the panel, performs the pending pet or skill release, then clears nextAct.
	/// </summary>
	public void TargetBtnClick(){
		if (this.isCount) {
			return;
		}
		Time.timeScale = 1;
		HideGuider();
		if(this.nextAct == ActType.PetRelease){
			playerCtrl.OnPetRelease(++this.isMount);

		}else if(this.nextAct == ActType.SkillRelease_1){
			playerCtrl.SkillRelease(1);

		}else if(this.nextAct == ActType.SkillRelease_2){
			playerCtrl.SkillRelease(2);
		}
		this.nextAct = ActType.DiableAct;

		if (GlobalData.isTVMode)
		{
			StartCoroutine(HideTVBtn());
		}


	}
	private void Jump(int jumpId) {
		playerCtrl.OnJump(jumpId);
	}

	#region 对话处理
	/// <summary>
	/// The step number indexes dialogArr and headIndex. The method places the AIs, then chooses
	/// nextAct and the slide index ws (0 for steps 2, 3 and 5, otherwise 1). It runs any extras for
	/// the step and pauses play through ShowDialog. Steps without a branch, such as 0 and 5, leave
	/// nextAct unchanged.
	/// </summary>
	public void Dialog(int index){
		this.dialogIndex = index;
		int ws = 1;

		CheckPos(index);

		if (GlobalData.isTVMode)
		{
			this.showTVCount = 0;
			ShowTVFinger(4);
		}

		if(index == 1 || index == 2 || index == 8){
			this.nextAct = ActType.JumpOnce;
			if(index == 2){
				ws = 0;
			}
		}else if(index == 3 || index == 9 || index == 15){
			this.nextAct = ActType.JumpDouble;
			if(index == 3){
				ws = 0;
			}
		}else if(index == 4 || index == 11 || index == 13){
			this.nextAct = ActType.NoAct;
		}else if(index == 5){
			ws = 0;
			CameraMoveTo(1);
		}else if (index == 6 || index == 7 || index == 12){
			this.nextAct = ActType.SkillRelease_1;
			ShowTargetBtn(1);
			if(index == 7){
				// Step 7 also has AI 1 and AI 2 release skills 3 and 4.
				GetSkill(1,3);
				GetSkill(2,4);
			}
		}else if(index == 10){
			// Step 10 has AI 1 release skill 6 and points the spotlight at AI 1.
			this.nextAct = ActType.NoAct;
			GetSkill(1,6);
			CameraMoveTo(2);
		}else if(index == 14){
			this.nextAct = ActType.JumpOnce;
			// Step 14 reveals the pet button that Start hid.
			CharacterMainPlayrtInputAndOutput.instance.petBtn.gameObject.SetActive(true);
		}else if(index == 16 || index == 17){
			this.nextAct = ActType.PetRelease;
			ShowTargetBtn(0);
		}


		this.ShowDialog(DialogHandle(this.dialogArr[index]), ws);
	}

	/// <summary>
	/// Moves the two AIs along x only, to fixed offsets from the player, for steps 5 to 10, 12 and
	/// 14 to 16; any other step leaves them where they are. For example, step 5 with the player at
	/// x = 100 puts AI 1 at 96 and AI 2 at 104.4.
	/// </summary>
	private void CheckPos(int dialogIndex)
	{
		Vector3 posAi1 = this.AIList[0].transform.position;
		Vector3 posAi2 = this.AIList[1].transform.position;

		if (dialogIndex == 5)
		{
			posAi1.x = this.playerCtrl.transform.position.x - 4.0f;
			posAi2.x = this.playerCtrl.transform.position.x + 4.4f;
		}
		else if (dialogIndex == 6)
		{
			posAi1.x = this.playerCtrl.transform.position.x - 5.2f;
			posAi2.x = this.playerCtrl.transform.position.x + 3.6f;
		}
		else if (dialogIndex == 7)
		{
			posAi1.x = this.playerCtrl.transform.position.x - 5.4f;
			posAi2.x = this.playerCtrl.transform.position.x - 6.9f;
		}
		else if (dialogIndex == 8)
		{
			posAi1.x = this.playerCtrl.transform.position.x - 4f;
			posAi2.x = this.playerCtrl.transform.position.x - 19.4f;
		}
		else if (dialogIndex == 9)
		{
			posAi1.x = this.playerCtrl.transform.position.x - 3.9f;
			posAi2.x = this.playerCtrl.transform.position.x - 19.7f;
		}
		else if (dialogIndex == 10)
		{
			posAi1.x = this.playerCtrl.transform.position.x - 3.5f;
			posAi2.x = this.playerCtrl.transform.position.x - 22.0f;
		}
		else if (dialogIndex == 12)
		{
			posAi1.x = this.playerCtrl.transform.position.x + 4;
			posAi2.x = this.playerCtrl.transform.position.x - 15.8f;
		}
		else if (dialogIndex == 14)
		{
			posAi1.x = this.playerCtrl.transform.position.x + 10.0f;
			posAi2.x = this.playerCtrl.transform.position.x - 5.9f;
		}
		else if (dialogIndex == 15)
		{
			posAi1.x = this.playerCtrl.transform.position.x + 10.0f;
			posAi2.x = this.playerCtrl.transform.position.x - 5.9f;
		}
		else if (dialogIndex == 16)
		{
			posAi1.x = this.playerCtrl.transform.position.x + 10.0f;
			posAi2.x = this.playerCtrl.transform.position.x - 5.9f;
		}

		this.AIList[0].transform.position = posAi1;
		this.AIList[1].transform.position = posAi2;
	}

	/// <summary>
	/// Points the finger at tvBtns[index], offset 0.15 left and up like the touch finger, and
	/// restarts the 3-frame count that shows the TV strip again. It needs tvBtns, so only TV mode
	/// may call it.
	/// </summary>
	private void ShowTVFinger(int index)
	{
		this.showTVCount = 0;
		if (!this.finger.gameObject.activeSelf)
		{
			this.finger.gameObject.SetActive(true);
		}
		this.finger.transform.position = new Vector3( this.tvBtns[index].transform.position.x - 0.15f, this.tvBtns[index].transform.position.y + 0.15f, this.finger.transform.position.z);
	}

	/// <summary>
	/// Pauses play, then fades in a backdrop over 0.4 s: guiderBG to alpha 1 for the opening step,
	/// or the MaskBG dimmer to 0.5 for later steps.
	/// </summary>
	private void ShowDialog(string str, int index){

		Time.timeScale = 0;

		if(this.dialogIndex == 0){
			Util_zh.AlphaTo(guiderBG.gameObject, 0, 1, 0.4f);
			this.guiderBG.renderer.enabled = true;
		}else{
			Util_zh.AlphaTo(this.MaskBG, 0, 0.5f, 0.4f);
			this.MaskBG.SetActive(true);
		}

		ShowText(str, index);

	}

	/// <summary>
	/// isClickEnable stays false until the slide tween calls MoveComplete. With index 1 the guider
	/// jumps 10 right (-10 + 20) and tweens by +10 - 20 = -10, sliding in from the right; with
	/// index 0 it starts 10 left and slides right. A 0.4 s real-time lock follows.
	/// </summary>
	private void ShowText(string str, int index){

		isClickEnable = false;
		this.guiderHead.SetSprite("person_"+this.headIndex[this.dialogIndex]);

		float fadeTime = 0.3f;
		// NGUI x 向移动，改为2DToolkit

		this.guider.transform.localPosition += Vector3.left*10 + index*Vector3.right*10*2;
		Util_zh.DoTweenHandle(mITweenType.MoveAdd, DG.Tweening.Ease.OutCirc, fadeTime, 
		                       Vector3.right*10 + index*Vector3.left*10*2, 
		                       this.guider.gameObject, true, 0, MoveComplete);
		
		this.guider.gameObject.SetActive(true);//第二次再进的时候 又会隐藏 此处打开
		
		this.guiderWordText.text = str;
		
		StartCountTime(0.4f);
	}

	private void MoveComplete()
	{
		isClickEnable = true;
	}

	/// <summary>
	/// Kills the slide tween before hiding. For the opening step it fades guiderBG out and returns
	/// the guider to its layout position; for later steps it fades MaskBG from 0.5 to 0.
	/// </summary>
	private void HideGuider()
	{
		if(this.guider.gameObject.activeSelf){
			Util_zh.DoTweenKill(guider.gameObject);
			this.guider.gameObject.SetActive(false);


			//逐渐消失
			if(this.dialogIndex == 0){
				Util_zh.AlphaTo(guiderBG.gameObject, 1, 0, 0.2f);
				this.guider.transform.localPosition = new Vector3(0, 3.6f, -1.5f);
			}else{
				Util_zh.AlphaTo(this.MaskBG, 0.5f, 0, 0.2f);
			}
		}
	}

	#endregion

	/// <summary>
	/// Places the tap target and its mask over the pet button (0), the skill button (1) or the
	/// second skill button (2), each with its own mask scale. It then points the finger at the
	/// target, or in TV mode at TV button 2, 0, 1 or 2 for indexes 0 to 3. Resetting
	/// showDialogCount makes Update show them 10 frames later.
	/// </summary>
	private void ShowTargetBtn(int index){
		//投技能和骑坐骑
		if(index == 0){
			this.targetBtn.transform.position = new Vector3(
				CharacterMainPlayrtInputAndOutput.instance.petBtn.transform.position.x,
				CharacterMainPlayrtInputAndOutput.instance.petBtn.transform.position.y,
				this.targetBtn.transform.position.z);
			this.targetBtnMask.transform.localScale = new Vector3(1.3f,1.3f,0.03f);
		}else if(index == 1){
			this.targetBtn.transform.position = new Vector3(
				CharacterMainPlayrtInputAndOutput.instance.skillBtn.transform.position.x,
				CharacterMainPlayrtInputAndOutput.instance.skillBtn.transform.position.y,
				this.targetBtn.transform.position.z);
			this.targetBtnMask.transform.localScale = new Vector3(1.4f,1.4f,0.03f);
		}else if(index == 2){
			this.targetBtn.transform.position = new Vector3(
				CharacterMainPlayrtInputAndOutput.instance._SkillBtn.transform.position.x,
				CharacterMainPlayrtInputAndOutput.instance._SkillBtn.transform.position.y,
				this.targetBtn.transform.position.z);
			this.targetBtnMask.transform.localScale = new Vector3(1.3f,1.3f,0.03f);
		}
		this.targetBtnMask.transform.position = new Vector3(
			this.targetBtn.transform.position.x,
			this.targetBtn.transform.position.y,
			this.targetBtnMask.transform.position.z);
		if (!GlobalData.isTVMode)
		{
			this.finger.transform.position = new Vector3(
				this.targetBtn.transform.position.x - 0.15f,
				this.targetBtn.transform.position.y + 0.15f,
				this.finger.transform.position.z);
		}
		else if (GlobalData.isTVMode)
		{
			if (index == 0)
			{
				ShowTVFinger(2);
			}
			else if (index == 1)
			{
				ShowTVFinger(0);
			}
			else if (index == 2)
			{
				ShowTVFinger(1);
			}
			else if(index == 3)
			{
				ShowTVFinger(2);
			}
		}


		this.showDialogCount = 0;
	}

	private IEnumerator HideTargetBtn()
	{
		yield return new WaitForSeconds(0.1f);
		this.targetBtn.gameObject.SetActive(false);
		this.targetBtnMask.gameObject.SetActive(false);
		this.finger.gameObject.SetActive(false);
	}

	/// <summary>
	/// The 0.1 s of scaled time starts once the tap has restored timeScale 1; the finger and the TV
	/// strip are then hidden.
	/// </summary>
	private IEnumerator HideTVBtn()
	{
		yield return new WaitForSeconds(0.1f);

		if (this.finger.gameObject.activeSelf)
		{
			this.finger.gameObject.SetActive(false);
		}
		this.tvBtnContent.gameObject.SetActive(false);

	}

	// 机器人行为
	public void AIJump(int index, int jumpType){
		// index is the 1-based AI number; jumpType 2 jumps twice, and any other value jumps once.
		if(jumpType == 1){
			this.AIList[index-1].GetCharacter().JumpOnce();
		}else if(jumpType == 2){
			this.AIList[index-1].GetCharacter().JumpTwice();
		}else{
			this.AIList[index-1].GetCharacter().JumpOnce();
		}
	}

	public void GetSkill(int index, int skillID){
		// Index 0 means the player, who picks the skill through SkillChoose; an index n above 0
		// makes AIList[n-1] release it.
		if(index == 0){
			playerCtrl.SkillChoose(skillID);
		}else{
			this.AIList[index-1].SkillRelease(skillID);
		}
	}

	public void ReleasePet(int index){
		// Index 0 releases the player's pet with argument 0; an index n above 0 makes AIList[n-1]
		// release its pet.
		if(index == 0){
			playerCtrl.OnPetRelease(0);
		}else{
			this.AIList[index-1].PetRelease();
		}
	}

	private IEnumerator WaitForPetDialog()
	{
		yield return new WaitForSeconds(0.3f);
		this.Dialog(12);
	}

	/// <summary>
	/// Spotlight effect that starts with a 0.6 s input lock. The mask is placed at the target's x
	/// relative to the camera, shown at scale 25 and shrunk linearly over 0.5 s to 1.8 (the box,
	/// index 1) or 1.5 (AI 1, index 2).
	/// </summary>
	private void CameraMoveTo(int index)
	{
		this.StartCountTime(0.6f);
		if (index == 1)
		{
			float cameraPos = GameObject.Find("Map").transform.FindChild("Chunk_1(Clone)/Prop/Box/Box1").transform.position.x - Camera.main.transform.position.x;
			this.targetBtnMask.gameObject.SetActive(true);
			this.targetBtnMask.localScale = new Vector3(25f, 25f, 0.03f);
			this.targetBtnMask.localPosition = new Vector3(cameraPos - 0.55f, -0.76f, 0.1f);
			Util_zh.DoTweenHandle(mITweenType.ScaleTo, DG.Tweening.Ease.Linear, 0.5f, new Vector3(1.8f, 1.8f, 0.03f), this.targetBtnMask.gameObject);
		}
		else if (index == 2)
		{
			float cameraPos = this.AIList[0].transform.position.x - Camera.main.transform.position.x;
			this.targetBtnMask.gameObject.SetActive(true);
			this.targetBtnMask.localScale = new Vector3(25f, 25f, 0.03f);
			this.targetBtnMask.localPosition = new Vector3(cameraPos + 0.5f, -1.2f, 0.1f);
			Util_zh.DoTweenHandle(mITweenType.ScaleTo, DG.Tweening.Ease.Linear, 0.5f, new Vector3(1.5f, 1.5f, 0.03f), this.targetBtnMask.gameObject);

		}

		// The following dialog pauses play, so HideTargetBtn's scaled 0.1 s wait lets the mask
		// stay until play resumes.
		StartCoroutine("HideTargetBtn");

	}
}
