/*
 * Builds and runs the promotions window. On Start it fetches the type, activity and user-data
 * lists from PrmDataSystem and spawns one button and one panel per type at the same index. It
 * hands each panel its data and then selects index 0. ShowPanelIndex keeps the single visible
 * panel and the highlighted button in step, and clicks map a button back to its index. In TV mode
 * it also wires navigation links between the buttons. The static instance is what panels call for
 * hint dots and award popups.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using DG.Tweening;
using MiniJSON;

public class PromotionManager : MonoBehaviour {
	/// <summary>
	/// Vertical gap between stacked buttons, also used to size the scroll area.
	/// </summary>
	private float BtnOffsetY = 0.606f;
	//动态生成btn 的容器
	public Transform BtnContent; 
	//Panel 内容加载 - 用于生成相应活动的panel
	public Transform panelContent;
	//Btn 展示区域
	public UIScrollableArea_zh BtnScroll;

	//生成panel的prefab *****策划可能会改动，各活动0-10系统编号记录
	public Promotion[] prmPres;

	//按钮生成prefab
	public tk2dUIItem prmBtnPre;

	//按钮list,panel list
	private List<Promotion> prmObjList;
	private List<tk2dUIItem> prmBtnList;
	//显示panel的下标
	private int ShowPanelIndex {
		get {
			return showPanelIndex;
		}

		set {
			if (showPanelIndex != value && prmObjList[value] != null) {
				if (showPanelIndex >= 0 && prmObjList[showPanelIndex] != null) {
					prmObjList[showPanelIndex].ShowPanel (false);
				}
				SwitchBtn (showPanelIndex,value);
				showPanelIndex = value;
				prmObjList[showPanelIndex].ShowPanel (true);
			}
		}
	}
	/// <summary>
	/// -1 means no panel is shown yet, which the setter checks before hiding an old one.
	/// </summary>
	private int showPanelIndex = -1;
	/// <summary>
	/// Indexed by type code, so type 0 gives "SignIn" and type 10 gives "monthCard". The name
	/// builds sprite names such as "PrmBtnText_SignIn_0". Type codes index both this array and
	/// prmPres, so both need an entry for every code used.
	/// </summary>
	private string[]prmNameArr = { "SignIn","Freshman","BuyDiamond","GiveGift","PayDiamond","FirstValue","AddGroup","Question" ,"firstCharge","onePay","monthCard"};
	


	public GameObject panel;
	public GameObject MaskBG;
	public tk2dUIItem closeBtn;
	//获取奖励界面
	public GetAwardEffect getAwardEffectPre;
	public Transform giftBoxInfoPanel;
	public tk2dUIItem giftBoxInfoCloseBtn;
	public Transform newCompleteHint;
	//单例
	public static PromotionManager instance;
	//Btn类型List
	private List<int> typeList;
	void Awake () {
		instance = this;
		ScreenAdaptation ();
		// Pools every panel prefab and the button prefab up front so that CreatePrmObjs can Spawn
		// them.
		for(int i = 0; i < prmPres.Length; i++) {
			prmPres[i].CreatePool ();
		}
		
		prmBtnPre.CreatePool ();

		//获取奖励界面
		getAwardEffectPre.CreatePool ();

	}

	void ScreenAdaptation () {
		float scale = UISceneManager.screenOffsetScale;
		// Only a negative scale changes anything. For example, -0.5 shrinks the window by 0.06 per
		// axis and grows MaskBG by 0.05.
		if (scale > 0) {// x
		} else if (scale < 0) {// y
			scale = -scale;
			transform.localScale -= Vector3.one * 0.12f * scale;
			transform.FindChild ("MaskBG").localScale += Vector3.one * 0.1f * scale;
		}
	}

	void OnEnable () {
		closeBtn.OnClick += ClosePanel;
		giftBoxInfoCloseBtn.OnClick += CloseGiftBoxInfoPanel;
	}

	void OnDisable () {
		closeBtn.OnClick -= ClosePanel;
		giftBoxInfoCloseBtn.OnClick -= CloseGiftBoxInfoPanel;
	}

	void Start () {
		GetPrmList ();
		StartCoroutine("ForOpenPromotion");
	}
	/// <summary>
	/// Static, so the automatic open happens at most once per run, even if the manager is created
	/// again.
	/// </summary>
	private static bool initOpen = false;
	IEnumerator ForOpenPromotion(){
		// Waits 0.1 s, then opens the window only when no guide is running, the system switch is
		// open and the main scene is current.
		yield return new WaitForSeconds(0.1f);
		if(!GuideInUICtrl.isGuide && !initOpen && SysStateMgr.StateArr[(int)SYSONOFF.promotion] == (int)SysState.Open && UISceneManager.Instance.curScene == EScene.main){
			initOpen = true;
			OpenPanel();
		}
	}
	void OnDestroy () {
		// prmBtnList stays null until GetPrmList has run from Start.
		if (prmBtnList != null) {
			for (int i = 0; i < prmBtnList.Count; i++) {
				prmBtnList[i].OnDownUIItem -= PrmBtnClick;
			}
		}
	}

	public List<tk2dUIItem> GetPrmBtnList () {
		return prmBtnList;
	}
	//****是否提示LeftBtn 中的NewHint
	public void JudgeShowNewHint () {
		// Resets the dot, then shows the count of the first panel in list order that has a
		// positive count. It is that panel's count, not a total.
		newCompleteHint.GetComponent<NewMsgHintDot> ().ValueOfMsg = 0;
		for (int i = 0; i < prmObjList.Count; i++) {
			if (prmObjList[i].CompleteNum > 0) {
				newCompleteHint.GetComponent<NewMsgHintDot> ().ValueOfMsg = prmObjList[i].CompleteNum;
				break;
			}
		}
	}

	#region HandlePrmBtn

	void GetPrmList () {
		typeList = PrmDataSystem.GetPrmTypeList ();
		
		List<Dictionary<string,object>> dicList = PrmDataSystem.GetPrmList ();//****活动List
		List<Dictionary<string,object>> userDataList = PrmDataSystem.GetPrmUserDataList ();//****活动用户数据List
		// The TV link lists are sized here, before the buttons exist. HandleBtnLinkForTV fills
		// them after the buttons are created.
		if (GlobalData.isTVMode && typeList.Count > 0) {
			CreateBtnLinkForTV ();
		}
		
		CreatePrmObjs (typeList, dicList, userDataList);
	}



	void CreateBtnLinkForTV () {
		int len = typeList.Count;
		TVCtrl_UI.instance.scenesArr[(int)EScene.Promotion].btnArrs = new List<BtnLink>[len];
		for (int i = 0; i < len; i++) {
			TVCtrl_UI.instance.scenesArr[(int)EScene.Promotion].btnArrs[i] = new List<BtnLink> ();
		}
	}
	void HandleBtnLinkForTV () {
		// btnArr[0] is an existing button that is not a promotion button, so promotion button i
		// sits at btnArr[i + 1]. idx is that shift.
		int idx = 1;
		for (int i = 0; i < typeList.Count; i++) {
			//btnArr[0] is not Prm Btn!!!
			BtnLink pb = new BtnLink ();
			// Added to btnArr before its neighbours are wired, and its right link always goes to
			// btnArr[0].
			pb.keyBtn = prmBtnList[i];
			TVCtrl_UI.instance.scenesArr[(int)EScene.Promotion].btnArr.Add (pb);
			
			//right
			pb.rightBtn2 = TVCtrl_UI.instance.scenesArr[(int)EScene.Promotion].btnArr[0].keyBtn;
			
			//up
			if (Util_zh.CheckValue (i - 1, 0, prmBtnList.Count)) {
				pb.upBtn = TVCtrl_UI.instance.scenesArr[(int)EScene.Promotion].btnArr[i - 1 + idx].keyBtn;
				//down
				TVCtrl_UI.instance.scenesArr[(int)EScene.Promotion].btnArr[i - 1 + idx].downBtn = pb.keyBtn;
			} else {
				pb.upBtn = TVCtrl_UI.instance.scenesArr[(int)EScene.Promotion].btnArr[0].keyBtn;
				//down
				TVCtrl_UI.instance.scenesArr[(int)EScene.Promotion].btnArr[0].downBtn = pb.keyBtn;
				//left
				TVCtrl_UI.instance.scenesArr[(int)EScene.Promotion].btnArr[0].leftBtn = pb.keyBtn;
			}
		}
	}

	void CreatePrmObjs (List<int> typeList,List<Dictionary<string,object>> dicList, List<Dictionary<string,object>> userDataList) {
		tk2dUIItem btnObj = null;
		Promotion prm = null;
		// Both lists are created even when there are no activities, so later lookups see empty
		// lists rather than null.
		prmObjList = new List<Promotion>();
		prmBtnList = new List<tk2dUIItem>();

		//没有任何活动数据时，弹出提示
		if (typeList.Count == 0) {
			panelContent.FindChild ("NoPrmHintText").gameObject.SetActive (true);
			return;
		}

		//生成btn
		for (int i = 0; i < typeList.Count; i++) {
			btnObj = (tk2dUIItem)prmBtnPre.Spawn();
			
			btnObj.transform.parent = BtnContent;
			// Each button sits BtnOffsetY below the one before. For example, the third button
			// (count 2) goes to y = 2.03 - 1.212 = 0.818.
			btnObj.transform.localPosition = new Vector3(0,2.03f - BtnOffsetY * prmBtnList.Count,0);
			btnObj.transform.localScale = Vector3.one;
			btnObj.GetComponent<tk2dSprite>().SetSprite("PrmBtnBG_0");
			btnObj.transform.FindChild ("Name").GetComponent<tk2dSprite>().SetSprite("PrmBtnText_" + prmNameArr [typeList[i]] + "_0");
			btnObj.name = "PrmBtn_" + i;
			btnObj.OnDownUIItem += PrmBtnClick;
			prmBtnList.Add (btnObj);
		}

		// 附加 btnArr
		if (GlobalData.isTVMode && typeList.Count > 0) {
			HandleBtnLinkForTV ();
		}

		//生成panel
		for (int i = 0; i < typeList.Count; i++) {

			// The prefab is chosen by type code. dicList and userDataList are read at the same
			// index i, so all three lists must line up.
			prm = (Promotion)prmPres[typeList[i]].Spawn();
			
			prmObjList.Add (prm);
			
			prm.transform.parent = panelContent;
			prm.transform.localPosition = Vector3.forward;
			prm.transform.localScale = Vector3.one;
			
			//***记录panel编号
			prm.PrmIndex = i;
			
			//***解析活动数据
			prm.AnalysisData (dicList[i], userDataList[i]);
			
		}

		// Up to five buttons keep the length at 1.01. Each extra button adds BtnOffsetY, so 7
		// buttons give 0.85 + 0.606 * 2 = 2.062.
		if (prmBtnList.Count < 6) {
			BtnScroll.ContentLength = 1.01f;
		} else {
			BtnScroll.ContentLength = 0.85f + BtnOffsetY * (prmBtnList.Count - 5);
		}

		// Moving from the starting -1 to 0 shows the first panel and highlights its button.
		ShowPanelIndex = 0;
	}
	
	
	#endregion
	void PrmBtnClick (tk2dUIItem btn) {
		// A linear search maps the pressed item back to its index. An item not in the list is
		// ignored, with no sound.
		for (int i = 0; i < prmBtnList.Count; i++) {
			if (btn == prmBtnList[i]) {
				UISoundMgr.instance.PlayerBtnSound ();
				ShowPanelIndex = i;
				return;
			}
		}
	}

	void SwitchBtn (int oldValue, int newValue) {
		// The suffix _0 is the normal look and _1 the selected look, for both the background and
		// the label.
		if (prmBtnList[newValue] != null) {
			if (oldValue >= 0 && prmBtnList[oldValue] != null) {
				prmBtnList[oldValue].GetComponent<tk2dSprite>().SetSprite("PrmBtnBG_0");
				prmBtnList[oldValue].transform.FindChild ("Name").GetComponent<tk2dSprite>().SetSprite("PrmBtnText_" + prmNameArr [typeList[oldValue]] + "_0");
			}
			prmBtnList[newValue].GetComponent<tk2dSprite>().SetSprite("PrmBtnBG_1");
			prmBtnList[newValue].transform.FindChild ("Name").GetComponent<tk2dSprite>().SetSprite("PrmBtnText_" + prmNameArr [typeList[newValue]] + "_1");
		}
	}

    public bool isOpen = false;
	public void OpenPanel () {
        isOpen = true;
		panel.transform.localScale = new Vector3 (0.5f, 0.5f, 1);
		// Places the root at (0, 0, -1), replacing any earlier offset such as HidePanel's (12, 0,
		// 1).
		transform.localPosition = Vector3.back;
		PanelMoveCtrl.instance.OpenPanel (panel, 0.35f, MaskBG);
		
		if (GlobalData.isTVMode) {
			TVCtrl_UI.instance.SwitchScene ((int)EScene.Promotion);
			// With no activities prmBtnList is empty, so the close button gets TV focus instead.
			if (typeList.Count > 0) {
				TVCtrl_UI.instance.SetCurBtn (prmBtnList[ShowPanelIndex]);
			} else {
				TVCtrl_UI.instance.SetCurBtn (closeBtn);
			}
		}
	}
	public void ClosePanel () {
        isOpen = false;
        PanelMoveCtrl.instance.ClosePanel (panel, 0.2f, MaskBG, transform);

		if (GlobalData.isTVMode) {
			TVCtrl_UI.instance.BackToPreScene ();
		}
	}

	void HidePanel () {
		transform.localPosition = new Vector3 (12, 0, 1);
	}
	/// <summary>
	/// Wraps a single award of the given type code and count in a list and shows it with isAdd
	/// true.
	/// </summary>
	public void OpenGetAwardPanel(int type, int num){
		List<Award> awardList = new List<Award>();
		Award award;
		award = new Award();
		award.awardType = (AwardType)type;
		award.awardNum = num;
		awardList.Add(award);
		OpenGetAwardPanel(awardList, true);
	}
	public void OpenGetAwardPanel (List<Award> awardList, bool isAdd = true) {
		GetAwardManager.instance.ShowAward (awardList, isAdd);
    }

	public void ShowGiftBoxInfoPanel (Vector3 pos, List<Award> awardList) {
		giftBoxInfoPanel.gameObject.SetActive (true);
		Transform panel = giftBoxInfoPanel.FindChild ("AwardPanel");
		// Places the award popup 0.6 below the given point and keeps its own depth.
		panel.localPosition = new Vector3 (pos.x, pos.y - 0.6f, panel.localPosition.z);
		// With a null list the popup is shown at the new position, and its slots stay as they were
		// last set.
		if (awardList == null) {
			return;
		}

		// Only slots Award_0 to Award_2 are toggled, and any slot past the list length is hidden.
		for (int i = 0; i < 3; i++) {
			panel.FindChild ("Award_" + i).gameObject.SetActive (i < awardList.Count);
		}
		for (int i = 0; i < awardList.Count; i++) {
			// Centres the slots 0.6 apart. Three awards sit at -0.6, 0 and 0.6, and two sit at
			// -0.3 and 0.3.
			panel.FindChild ("Award_" + i).localPosition = Vector3.right * 0.6f * (i - (awardList.Count - 1) / 2f);
		}

		for (int i = 0; i < awardList.Count; i++) {
			// The sprite name is the award type's enum name.
			panel.FindChild ("Award_" + i).GetComponent<tk2dSprite> ().SetSprite (awardList[i].awardType.ToString ());
			panel.FindChild ("Award_" + i + "/Num").GetComponent<TextMesh> ().text = awardList[i].awardNum.ToString ();
		}
	}

	void CloseGiftBoxInfoPanel () {
		giftBoxInfoPanel.gameObject.SetActive (false);
	}
}
