/*
 * Drives a four-tab wardrobe panel for clothes, hats, faces and effects. Pressing a tab swaps the
 * visible panel and the tab sprites, and one frame later asks the matching item manager on the
 * same object to show its info. Item managers call ShowClothesInfo to fill the info area and store
 * the price, currency, index and callback that the buy button later sends to
 * SvrEventReceiver.ReqPayEvent. In TV mode, Start waits three frames and then appends one
 * navigation link per item of all four managers to scene 8 of TVCtrl_UI. FreshTVCtrlBtn later
 * rewires the links around the first row of the active tab by counting into that list.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class ClothesSceneManager : MonoBehaviour {
	/// <summary>
	/// Index of the active tab, 0 to 3. It indexes SwitchButton, ClothesPanelObjs and btnBG alike,
	/// so those arrays must be in the same tab order.
	/// </summary>
	private int _currentPanelNum = 0;
	public GameObject[] ClothesPanelObjs;
	public tk2dUIItem[] SwitchButton;
	public Transform BtnCursor;
	public static bool IsShow = false;
	public static ClothesSceneManager instance;
	
	public TextMesh ClothesNameText;
	public TextMesh ClothesAttributeText;

	public TextMesh ClothesSourceText;
	public tk2dTextMesh ClothesPriceText;
	public tk2dSprite ClothesPriceSprite;
	public GameObject ClothesSourceBG;

	public tk2dUIItem ClothesBuyBtn;
	public delegate void BuyClothes(int clothesIndex);
	BuyClothes callBackMethod;
	CurrencyType currencyType;
	int clothesPrice;
	int clothesIndex;

	public static Vector3 ClothesPreInitPos = new Vector3(-1.7f,1.3f,0);
	/// <summary>
	/// Spacing between item cells. ClothesScrollView takes its y of -0.85, negated, as the height
	/// of one scroll row.
	/// </summary>
	public static Vector3 ClothesPreOffset = new Vector3(0.85f,-0.85f,0);
	/// <summary>
	/// Items per grid row. It finds the cell directly above or below (index minus or plus 5) and
	/// the span of the first row in FreshTVCtrlBtn.
	/// </summary>
	public static int lineCellNum = 5;

	/// <summary>
	/// True while the shown item is not owned yet. It decides whether the buy button or the owned
	/// mark shows, and which links FreshTVCtrlBtn sets.
	/// </summary>
	private bool IsLock = true;
	public tk2dSprite[] btnBG; //按钮背景

	public tk2dSprite clothSprite; //角色图片

	public tk2dSprite hasBuySprite;
	public tk2dSprite notSuitSprite;
	public tk2dSprite suitSprite;

	private int currentPanelNum { 
		get {
			return _currentPanelNum;
		}

		set {
		
			// A real change moves the btnBG highlight from the old tab to the new one; assigning
			// the same index leaves the highlight alone.
			if(_currentPanelNum != value) {
				BtnCursorMove(_currentPanelNum,value);
			}
			_currentPanelNum = value;
		}
	}



	void Awake() {
		instance = this;
		ScreenAdaptation();
	}

	/// <summary>
	/// These subscriptions are undone in OnDisable, so re-enabling the object does not attach the
	/// handlers twice.
	/// </summary>
	void OnEnable()
	{
		for(int i=0; i<SwitchButton.Length; i++) {
			SwitchButton[i].OnDownUIItem += SwitchButtonClick;
		}
		ClothesBuyBtn.OnClick += BuyClothesBtn;
	}

	void OnDisable()
	{
		for(int i=0; i<SwitchButton.Length; i++) {
			SwitchButton[i].OnDownUIItem -= SwitchButtonClick;
		}
		ClothesBuyBtn.OnClick -= BuyClothesBtn;
	}
	// Use this for initialization
	void Start () {
		StartCoroutine("waitForClick");
	}

	void ScreenAdaptation() 
	{
		// The sign of the offset picks the layout. For example, an offset of 0.2 moves the panel
		// right 0.1 and down 0.024 and grows its scale by 0.014; an offset of -0.2 shrinks it by
		// 0.022 and also shifts the BuyBtn child.
		float offset = UISceneManager.screenOffsetScale;
		if(offset>0) {
			transform.localPosition += Vector3.right * 0.5f * offset;
			transform.localPosition += Vector3.down * 0.12f * offset;
			transform.localScale += Vector3.one * 0.07f * offset;
		}else if(offset<0) {
			offset=-offset;
			transform.localScale -= Vector3.one * 0.11f * offset;
			transform.localPosition += Vector3.left * 0.35f * offset;
			transform.localPosition += Vector3.down * 0.11f * offset;
			transform.FindChild("ClothesInfo/BuyBtn").localPosition += Vector3.left * 0.08f * offset;
			transform.FindChild("ClothesInfo/BuyBtn").localPosition += Vector3.down * 0.1f * offset;
			
		}
	}

	/// <summary>
	/// Waits three frames before reading the item arrays of the four managers, then builds the TV
	/// links and selects the first tab.
	/// </summary>
	IEnumerator waitForClick() 
	{
		yield return 1;
		yield return 1;
		yield return 1;

		if(GlobalData.isTVMode) { // TV模式下设置链接关系
			// Entries 0 to 6 already exist in the scene 8 list, and entry 0 gets entry 6 as its
			// left neighbour. The item links appended below therefore start at index 7, which
			// FreshTVCtrlBtn counts on.
			TVCtrl_UI.instance.scenesArr[8].btnArr[0].leftBtn = TVCtrl_UI.instance.scenesArr[8].btnArr[6].keyBtn;
			// 衣服
			for(int i = 0; i < ClothesManager.instance.GetDressItemArr().Length; i++) {
				BtnLink tmp = new BtnLink();
				tmp.keyBtn = ClothesManager.instance.GetDressItemArr()[i].itemBtn;
				tmp.upBtn = ClothesBuyBtn;
				// Chaining restarts at the first item of each category: that item gets no left
				// link, and the last item of the previous category gets no right link to it.
				if(i == 0) {
					TVCtrl_UI.instance.scenesArr[8].btnArr.Add(tmp);
				}else {
					tmp.leftBtn = TVCtrl_UI.instance.scenesArr[8].btnArr[TVCtrl_UI.instance.scenesArr[8].btnArr.Count-1].keyBtn;
					TVCtrl_UI.instance.scenesArr[8].btnArr[TVCtrl_UI.instance.scenesArr[8].btnArr.Count-1].rightBtn = tmp.keyBtn;
					TVCtrl_UI.instance.scenesArr[8].btnArr.Add(tmp);
				}
				// With five items per row, item 7 links up to item 2 and down to item 12 only if
				// that index exists. First-row items keep the buy button as their up target.
				if(i >= ClothesSceneManager.lineCellNum) {
					tmp.upBtn = ClothesManager.instance.GetDressItemArr()[i-ClothesSceneManager.lineCellNum].itemBtn; 
				}
				if(i+ClothesSceneManager.lineCellNum < ClothesManager.instance.GetDressItemArr().Length) {
					tmp.downBtn = ClothesManager.instance.GetDressItemArr()[i+ClothesSceneManager.lineCellNum].itemBtn;
				}
			}
			// 帽子
			for(int i = 0; i < HatsManager.instance.GetDressItemArr().Length; i++) {
				BtnLink tmp = new BtnLink();
				tmp.keyBtn = HatsManager.instance.GetDressItemArr()[i].itemBtn;
				tmp.upBtn = ClothesBuyBtn;
				if(i == 0) {
					TVCtrl_UI.instance.scenesArr[8].btnArr.Add(tmp);
				}else {
					tmp.leftBtn = TVCtrl_UI.instance.scenesArr[8].btnArr[TVCtrl_UI.instance.scenesArr[8].btnArr.Count-1].keyBtn;
					TVCtrl_UI.instance.scenesArr[8].btnArr[TVCtrl_UI.instance.scenesArr[8].btnArr.Count-1].rightBtn = tmp.keyBtn;
					TVCtrl_UI.instance.scenesArr[8].btnArr.Add(tmp);
				}
				if(i >= ClothesSceneManager.lineCellNum) {
					tmp.upBtn = HatsManager.instance.GetDressItemArr()[i-ClothesSceneManager.lineCellNum].itemBtn; 
				}
				if(i+ClothesSceneManager.lineCellNum < HatsManager.instance.GetDressItemArr().Length) {
					tmp.downBtn = HatsManager.instance.GetDressItemArr()[i+ClothesSceneManager.lineCellNum].itemBtn;
				}
			}
			// 脸
			for(int i = 0; i < FacesManager.instance.GetDressItemArr().Length; i++) {
				BtnLink tmp = new BtnLink();
				tmp.keyBtn = FacesManager.instance.GetDressItemArr()[i].itemBtn;
				tmp.upBtn = ClothesBuyBtn;
				if(i == 0) {
					TVCtrl_UI.instance.scenesArr[8].btnArr.Add(tmp);
				}else {
					tmp.leftBtn = TVCtrl_UI.instance.scenesArr[8].btnArr[TVCtrl_UI.instance.scenesArr[8].btnArr.Count-1].keyBtn;
					TVCtrl_UI.instance.scenesArr[8].btnArr[TVCtrl_UI.instance.scenesArr[8].btnArr.Count-1].rightBtn = tmp.keyBtn;
					TVCtrl_UI.instance.scenesArr[8].btnArr.Add(tmp);
				}
				if(i >= ClothesSceneManager.lineCellNum) {
					tmp.upBtn = FacesManager.instance.GetDressItemArr()[i-ClothesSceneManager.lineCellNum].itemBtn; 
				}
				if(i+ClothesSceneManager.lineCellNum < FacesManager.instance.GetDressItemArr().Length) {
					tmp.downBtn = FacesManager.instance.GetDressItemArr()[i+ClothesSceneManager.lineCellNum].itemBtn;
				}
			}
			// 特效
			for(int i = 0; i < EffectsManager.instance.GetDressItemArr().Length; i++) {
				BtnLink tmp = new BtnLink();
				tmp.keyBtn = EffectsManager.instance.GetDressItemArr()[i].itemBtn;
				tmp.upBtn = ClothesBuyBtn;
				if(i == 0) {
					TVCtrl_UI.instance.scenesArr[8].btnArr.Add(tmp);
				}else {
					tmp.leftBtn = TVCtrl_UI.instance.scenesArr[8].btnArr[TVCtrl_UI.instance.scenesArr[8].btnArr.Count-1].keyBtn;
					TVCtrl_UI.instance.scenesArr[8].btnArr[TVCtrl_UI.instance.scenesArr[8].btnArr.Count-1].rightBtn = tmp.keyBtn;
					TVCtrl_UI.instance.scenesArr[8].btnArr.Add(tmp);
				}
				if(i >= ClothesSceneManager.lineCellNum) {
					tmp.upBtn = EffectsManager.instance.GetDressItemArr()[i-ClothesSceneManager.lineCellNum].itemBtn; 
				}
				if(i+ClothesSceneManager.lineCellNum < EffectsManager.instance.GetDressItemArr().Length) {
					tmp.downBtn = EffectsManager.instance.GetDressItemArr()[i+ClothesSceneManager.lineCellNum].itemBtn;
				}
			}
		}


		// Runs only after the links are appended, so the entries that FreshTVCtrlBtn indexes
		// already exist once the first tab is shown.
		SwitchButtonClick(SwitchButton[0]); // 顺序不能变!
	}

	void SwitchButtonClick(tk2dUIItem button) {
		for(int i=0; i<SwitchButton.Length; i++) {
			if(button == SwitchButton[i]) {
				// The current panel is hidden before the new one is shown, and the old tab sprite
				// is reset before the new tab is highlighted. This keeps a tab selected when it is
				// pressed again, as in the first call from waitForClick, where both indexes are 0.
				ClothesPanelObjs[currentPanelNum].SetActive(false);
				ClothesPanelObjs[i].SetActive(true);
				SwitchButton[currentPanelNum].GetComponent<tk2dSprite>().SetSprite(ChangeButtonName(currentPanelNum,0));//最近点击的物品，为在未选择时的状态赋值
				SwitchButton[i].transform.GetComponent<tk2dSprite>().SetSprite(ChangeButtonName(i,1));//点击物品后，在选中了的状态下的赋值

				currentPanelNum = i;
				// The matching manager shows its info on the next frame, after the panel switch.
				StartCoroutine("waitForClick2", i);
				return;
			}
		}
	}

	IEnumerator waitForClick2(int i) {
		yield return 1;
		// Case numbers follow the tab order; any other index does nothing.
		switch(i) {
			case 0:
				GetComponent<ClothesManager>().ShowInfo();
				break;
			case 1:
				GetComponent<HatsManager>().ShowInfo();
				break;
			case 2:
				GetComponent<FacesManager>().ShowInfo();
				break;
			case 3:
				GetComponent<EffectsManager>().ShowInfo();
				break;
		}
	}

	/// <summary>
	/// Builds a tab sprite name from the tab index and the state (0 normal, 1 selected). For
	/// example, (1,1) gives "HatBtn_1", and an index outside 0 to 3 returns null.
	/// </summary>
	string ChangeButtonName(int ButtonNum, int NameNum) 
	{
		string SpriteName=null;
		switch(ButtonNum)
		{
		case 0:
			SpriteName="ClothesBtn_"+NameNum;
			break;
		case 1:
			SpriteName="HatBtn_"+NameNum;
			break;
		case 2:
			SpriteName="FaceBtn_"+NameNum;
			break;
		case 3:
			SpriteName="EffectBtn_"+NameNum;
			break;
		}
		return SpriteName;
		
	}

	void BtnCursorMove(int oldValue,int newValue) {
		btnBG[oldValue].SetSprite("BtnBG_0");//改变tk2dSprite图片的方式
		btnBG[newValue].SetSprite("BtnBG_1");
	}

	/// <summary>
	/// Wraps text by inserting a newline after every n-th character. With n=10, a 12-character
	/// string becomes its first 10 characters, a newline and the last 2; a string of exactly 10
	/// characters ends with a newline.
	/// </summary>
	string TextDeal(string str,int n) {
		string result = string.Empty;
		for(int i=0; i<str.Length; i++) {
			if((i+1)%n == 0) {
				result = result + str[i] + "\n";
			}else {
				result += str[i];
			}
		}
		return result;
	}

	public void ShowClothSprite(string spriteName) //显示角色图片
	{
		clothSprite.SetSprite(spriteName);
	}

	/// <summary>
	/// A suitNum of 3 marks an ordinary item. Any other value hides the buy and owned marks and
	/// shows the suit sprites: 0 chooses the female image, 1 the male image, and other values keep
	/// the previous one. The price, currency, index and callback are stored for BuyClothesBtn even
	/// when no buy button shows.
	/// </summary>
	public void ShowClothesInfo(string getType,CurrencyType currencyType_0,int num,string spriteName,string name,string introduce,string attribute,BuyClothes callback, int index, bool isLock = true, int suitNum = 3) {
		IsLock = isLock;
		ClothesNameText.text = name;
		ClothesAttributeText.text = TextDeal(attribute,10);
		callBackMethod = callback;
		clothesPrice = num;
		clothesIndex = index;
		currencyType = currencyType_0;		
		ClothesSourceBG.SetActive(false);
		ClothesBuyBtn.gameObject.SetActive(false);
		notSuitSprite.gameObject.SetActive(!(suitNum==3));
		suitSprite.gameObject.SetActive(!(suitNum==3));
		if(suitNum==3) {
			// Only this exact label shows a buy button with the price and a sprite named after the
			// currency enum value. Any other getType shows as source text instead, and either one
			// appears only while the item is locked.
			if(getType == "购买") {
				ClothesBuyBtn.gameObject.SetActive(IsLock);
				ClothesPriceSprite.SetSprite(currencyType.ToString());
				ClothesPriceText.text = num.ToString();
			}
			else {
				ClothesSourceBG.SetActive(IsLock);
				ClothesSourceText.text = getType.ToString();
			}
			hasBuySprite.gameObject.SetActive(!IsLock);
		}
		else {
			hasBuySprite.gameObject.SetActive(false);
			ClothesBuyBtn.gameObject.SetActive(false);
			if(suitNum==0)
				suitSprite.SetSprite("suitFemale");
			else if(suitNum==1)
				suitSprite.SetSprite("suitMale");
		}


		if(GlobalData.isTVMode) {
			FreshTVCtrlBtn();
		}
	}

	void FreshTVCtrlBtn() {
		// hpos is the list index of the first item of the active tab: 7 fixed entries plus the
		// item counts of the earlier tabs. With 10 clothes and 8 hats, the faces tab starts at
		// 7+10+8=25.
		int hpos = 7;
		if(currentPanelNum == 0) {
			hpos = 7;
		}else if(currentPanelNum == 1) {
			hpos = 7+ClothesManager.instance.GetDressItemArr().Length;
		}else if(currentPanelNum == 2) {
			hpos = 7+ClothesManager.instance.GetDressItemArr().Length+HatsManager.instance.GetDressItemArr().Length;
		}else if(currentPanelNum == 3) {
			hpos = 7+ClothesManager.instance.GetDressItemArr().Length+HatsManager.instance.GetDressItemArr().Length+FacesManager.instance.GetDressItemArr().Length;
		}

		// When the item is owned, first-row items point up to entry 0, and entries 0 to 3 point
		// down to the first item, passing over the hidden buy button. Otherwise the buy button
		// sits between them, and entry 4 leads down to the first item.
		if(!IsLock) { // 已购买的情况
			for(int i = hpos; i < hpos+ClothesSceneManager.lineCellNum; i++) {
				TVCtrl_UI.instance.scenesArr[8].btnArr[i].upBtn = TVCtrl_UI.instance.scenesArr[8].btnArr[0].keyBtn;
			}
			TVCtrl_UI.instance.scenesArr[8].btnArr[0].downBtn = TVCtrl_UI.instance.scenesArr[8].btnArr[hpos].keyBtn;
			TVCtrl_UI.instance.scenesArr[8].btnArr[1].downBtn = TVCtrl_UI.instance.scenesArr[8].btnArr[hpos].keyBtn;
			TVCtrl_UI.instance.scenesArr[8].btnArr[2].downBtn = TVCtrl_UI.instance.scenesArr[8].btnArr[hpos].keyBtn;
			TVCtrl_UI.instance.scenesArr[8].btnArr[3].downBtn = TVCtrl_UI.instance.scenesArr[8].btnArr[hpos].keyBtn;	
		}else {
			for(int i = hpos; i < hpos+ClothesSceneManager.lineCellNum; i++) {
				TVCtrl_UI.instance.scenesArr[8].btnArr[i].upBtn = ClothesBuyBtn;
			}
			TVCtrl_UI.instance.scenesArr[8].btnArr[0].downBtn = ClothesBuyBtn;
			TVCtrl_UI.instance.scenesArr[8].btnArr[1].downBtn = ClothesBuyBtn;
			TVCtrl_UI.instance.scenesArr[8].btnArr[2].downBtn = ClothesBuyBtn;
			TVCtrl_UI.instance.scenesArr[8].btnArr[3].downBtn = ClothesBuyBtn;	
			TVCtrl_UI.instance.scenesArr[8].btnArr[4].downBtn = TVCtrl_UI.instance.scenesArr[8].btnArr[hpos].keyBtn;	
		}
	}

	void BuyClothesBtn() {
		 // The item index travels as a string and comes back as param in BuyClothesBtnCallBack.
		 SvrEventReceiver.ReqPayEvent(currencyType,clothesPrice, BuyClothesBtnCallBack, clothesIndex.ToString());
	}

	void BuyClothesBtnCallBack(int flag, string param) {
		// TV focus returns to the previous button whatever the result.
		if(GlobalData.isTVMode) {
			TVCtrl_UI.instance.BackToPreBtn();
		}
		// A flag of 1 means success: the stored callback gets the parsed index, the buy button
		// hides, and the TV links are rewired for an owned item. A flag of 0 shows an error hint,
		// and any other flag only restores TV focus.
		if(flag == 1) {
			callBackMethod(int.Parse(param));
			ClothesBuyBtn.gameObject.SetActive(false);
			IsLock = false;
			if(GlobalData.isTVMode) {
				FreshTVCtrlBtn();
			}
		} else if(flag == 0) {
			UIHintManager.instance.CreateHint("服装购买数据有误！");
		} 
	}

}
