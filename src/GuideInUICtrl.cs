using UnityEngine;
using System.Collections;

/// <summary>
/// Drives the lobby part of the tutorial, by AccountInformation.guideStep (the race tutorial ends
/// at step 1; step 44 and on is no tutorial). A step either points at a lobby button, whose press
/// on the guide's TargetBtn is passed on to that button, or shows a line that DialogBtn closes;
/// both move guideStep to the next step. Some steps wait for the player's progress first (friend
/// matches for mounts, wins for the arena, coins for clothes, as MainSceneManager gates them);
/// while a step is up, isGuide is set (payments are free, Escape and the TV remote go to the
/// guide).
/// </summary>
public class GuideInUICtrl : MonoBehaviour
{
	public static bool isGuide = false;

	/// <summary>
	/// Arena winnings (a diamond counts 60 coins) that unlock clothes.
	/// </summary>
	public static int openClothesCoins = 1000;

	private GameObject maskBG;
	private tk2dUIItem targetBtn;
	private Transform finger;
	private Transform dialog;
	private EasyFontTextMesh dialogWordText;
	private tk2dSprite dialogHead;
	private tk2dUIItem dialogBtn;

	/// <summary>
	/// The lobby button the current step points at.
	/// </summary>
	private tk2dUIItem targetClickBtn;

	private static GuideInUICtrl instance;

	/// <summary>
	/// Spawned from the Guide/GuideInUICtrl prefab on first use in a scene.
	/// </summary>
	public static GuideInUICtrl Instance
	{
		get
		{
			if (GuideInUICtrl.instance == null)
			{
				GameObject tempObj = Instantiate(Resources.Load("Guide/GuideInUICtrl")) as GameObject;
				GuideInUICtrl.instance = tempObj.GetComponent<GuideInUICtrl>();
			}
			return GuideInUICtrl.instance;
		}
	}

	public tk2dUIItem GetTargetBtn()
	{
		return this.targetBtn;
	}

	public tk2dUIItem GetDialogBtn()
	{
		return this.dialogBtn;
	}

	void Awake()
	{
		this.maskBG = transform.FindChild("MaskBG").gameObject;
		this.targetBtn = transform.FindChild("TargetBtn").GetComponent<tk2dUIItem>();
		this.finger = transform.FindChild("Finger");
		this.dialog = transform.FindChild("Dialog");
		this.dialogWordText = this.dialog.FindChild("word").GetComponent<EasyFontTextMesh>();
		this.dialogHead = this.dialog.FindChild("HeadSprite").GetComponent<tk2dSprite>();
		this.dialogBtn = this.dialog.FindChild("DialogBtn").GetComponent<tk2dUIItem>();
		HideGuide();
	}

	void OnEnable()
	{
		this.targetBtn.OnClick += TargetBtnClick;
		this.dialogBtn.OnClick += DialogBtnClick;
	}

	void OnDisable()
	{
		this.targetBtn.OnClick -= TargetBtnClick;
		this.dialogBtn.OnClick -= DialogBtnClick;
	}

	void OnDestroy()
	{
		// Leaving the lobby ends any step on screen.
		isGuide = false;
	}

	/// <summary>
	/// Shows the step guideStep stands at, or ends the guide when it has none or is waiting.
	/// </summary>
	public void JudgeGuide()
	{
		StopCoroutine("WaitForJudge");
		HideGuide();
		AccountInformation account = AccountInformation.Instance;
		switch (account.guideStep)
		{
			case 1:
				//起名
				StartGuide();
				GetPlayerName.Instance.ShowGetName();
				break;
			case 2:
				ShowTarget("欢迎来到跑酷世界！先和好友来一场好友赛吧！", MainSceneManager.instance.NormalModeBtn);
				break;
			case 3:
				// The room opens on the server's answer, so the step waits for the room screen.
				if (UISceneManager.Instance.curScene != EScene.pvpRoom)
				{
					StartGuide();
					StartCoroutine("WaitForJudge");
				}
				else
				{
					ShowTarget("点击开始匹配，马上开始比赛吧！", RoomControl.instance.matchPlayerBtn);
				}
				break;
			case 4:
			case 5:
				ShowDialog(string.Format("恭喜你完成了第一场比赛！再完成 {0} 局好友赛即可解锁坐骑哦！", 3 - Mathf.Max(0, account.guidePvpNormal)));
				break;
			case 16:
				if (account.guidePvpNormal >= 3)
				{
					ShowTarget("坐骑已解锁，快去看看你的坐骑吧！", MainSceneManager.instance.PetBtn);
				}
				else
				{
					EndGuide();
				}
				break;
			case 24:
				if (account.guidePvpNormalWin >= 2)
				{
					ShowTarget("竞技场已解锁，快去挑战其他玩家吧！", MainSceneManager.instance.LadderModeBtn);
				}
				else
				{
					EndGuide();
				}
				break;
			case 25:
				ShowDialog(string.Format("在竞技场中获得 {0} 金币即可解锁时装哦！", openClothesCoins));
				break;
			case 28:
				if (account.guideCoinValue + account.guideDiamondValue * 60 >= openClothesCoins)
				{
					ShowTarget("时装已解锁，快去换上漂亮的衣服吧！", MainSceneManager.instance.ClothesBtn);
				}
				else
				{
					EndGuide();
				}
				break;
			case 29:
				ShowTarget("完成任务可以获得丰厚的奖励哦！", MainSceneManager.instance.TaskBtn);
				break;
			case 43:
				ShowDialog("新手引导已完成，祝你玩得开心！");
				break;
			default:
				EndGuide();
				break;
		}
	}

	/// <summary>
	/// The step after the current one: the gaps are the steps spent waiting in races, e.g. 4 and 5
	/// go on to 16, where three friend matches are counted.
	/// </summary>
	private int NextStep(int step)
	{
		switch (step)
		{
			case 4:
			case 5:
				return 16;
			case 16:
				return 24;
			case 25:
				return 28;
			case 29:
				return 43;
			default:
				return step + 1;
		}
	}

	/// <summary>
	/// Moves guideStep on; with isNext the next step is judged half a second later, once the
	/// screen the last step opened has settled.
	/// </summary>
	public void CompleteStep(bool isNext)
	{
		AccountInformation.Instance.guideStep = NextStep(AccountInformation.Instance.guideStep);
		HideGuide();
		if (isNext)
		{
			StartCoroutine("WaitForJudge");
		}
		else
		{
			EndGuide();
		}
	}

	private IEnumerator WaitForJudge()
	{
		yield return new WaitForSeconds(0.5f);
		JudgeGuide();
	}

	/// <summary>
	/// Passes the press on to the lobby button the step points at, after the step has moved on
	/// (the button's own gate reads guideStep).
	/// </summary>
	public void TargetBtnClick()
	{
		if (!this.targetBtn.enabled || this.targetClickBtn == null)
		{
			return;
		}
		tk2dUIItem clickBtn = this.targetClickBtn;
		CompleteStep(true);
		clickBtn.SimulateClick();
	}

	public void DialogBtnClick()
	{
		if (!this.dialogBtn.gameObject.activeSelf)
		{
			return;
		}
		CompleteStep(true);
	}

	private void ShowTarget(string word, tk2dUIItem btn)
	{
		StartGuide();
		this.targetClickBtn = btn;
		ShowWord(word);

		this.maskBG.SetActive(true);
		this.targetBtn.gameObject.SetActive(true);
		this.targetBtn.enabled = true;
		this.targetBtn.transform.position = new Vector3(btn.transform.position.x, btn.transform.position.y, this.targetBtn.transform.position.z);
		// The fingertip sits slightly up-left of the button's centre, as in the race tutorial.
		this.finger.gameObject.SetActive(true);
		this.finger.position = new Vector3(btn.transform.position.x - 0.15f, btn.transform.position.y + 0.15f, this.finger.position.z);
	}

	private void ShowDialog(string word)
	{
		StartGuide();
		this.targetClickBtn = null;
		ShowWord(word);
		this.maskBG.SetActive(true);
		this.dialogBtn.gameObject.SetActive(true);
	}

	private void ShowWord(string word)
	{
		this.dialog.gameObject.SetActive(true);
		this.dialogHead.SetSprite("person_0");
		this.dialogWordText.text = word;
	}

	private void HideGuide()
	{
		this.targetClickBtn = null;
		this.maskBG.SetActive(false);
		this.targetBtn.enabled = false;
		this.targetBtn.gameObject.SetActive(false);
		this.finger.gameObject.SetActive(false);
		this.dialogBtn.gameObject.SetActive(false);
		this.dialog.gameObject.SetActive(false);
	}

	private void StartGuide()
	{
		isGuide = true;
		if (GlobalData.isTVMode)
		{
			TVCtrl_UI.instance.StartGuide();
		}
	}

	private void EndGuide()
	{
		isGuide = false;
		if (GlobalData.isTVMode)
		{
			TVCtrl_UI.instance.EndGuide();
		}
	}
}
