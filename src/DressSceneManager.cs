/*
 * Runs the dressing screen: it switches between clothing panels, shows the details of a selected
 * item and forwards purchases to a server pay request. ClothesPanels, SwitchBtns, btnBG and
 * DressMgrBaseArr are parallel arrays indexed by curPanelNum, and each DressMgrBase fills one
 * panel. A category manager calls ShowClothesInfo with a BuyClothes callback. The buy button then
 * sends a pay request, and on success that callback receives the index echoed back in the reply.
 * In TV mode CreateBtnLink builds directional links in TVCtrl_UI scene 8, and FreshTVCtrlBtn
 * re-points them whenever an item is shown.
 */
using UnityEngine;
using System.Collections;

public class DressSceneManager : MonoBehaviour
{

	public DressItemBase itemPrefab;

	private int _curPanelNum = 0;
	/// <summary>
	/// Assigning a different value moves the btnBG highlight from the old index to the new one;
	/// assigning the same value only stores it.
	/// </summary>
	public int curPanelNum {
		get{ return this._curPanelNum;}
		set
		{
			if (this._curPanelNum != value) {
				BtnCursorMove (this._curPanelNum, value);
			}
			this._curPanelNum = value;
		}
	}
	
	public ParticleSystem unlockParticlePre;

	public Transform[] ClothesPanels;
	public DressMgrBase[] DressMgrBaseArr;

	public tk2dUIItem[] SwitchBtns;

	public Transform BtnCursor;

	public static bool IsShow = false;

	public TextMesh ClothesNameText;
	public TextMesh ClothesAttributeText;
	public TextMesh ClothesSourceText;
	public EasyFontTextMesh ClothesPriceText;
	public tk2dSprite ClothesPriceSprite;
	public GameObject ClothesSourceBG;

	public tk2dUIItem ClothesBuyBtn;
	/// <summary>
	/// Purchase context stored by ShowClothesInfo and read by BuyClothesBtn and its callback.
	/// </summary>
	private BuyClothes callBackMethod;
	private CurrencyType currencyType;
	private int clothesPrice;
	private int clothesIndex;

	public tk2dSprite[] btnBG;


	public tk2dSprite clothSprite;

	public tk2dSprite hasBuySprite;
	public tk2dSprite notSuitSprite;
	public tk2dSprite suitSprite;
	private bool IsLock = true;

	public static DressSceneManager instance;
	void Awake ()
	{
		instance = this;
		ScreenAdaptation ();
	}

	/// <summary>
	/// Every handler added here is removed in OnDisable, so repeated enable cycles do not stack
	/// duplicate subscriptions.
	/// </summary>
	void OnEnable ()
	{
		for (int i = 0; i < this.SwitchBtns.Length; i++) {
			this.SwitchBtns [i].OnDownUIItem += SwitchButtonClick;
		}

		this.ClothesBuyBtn.OnClick += this.BuyClothesBtn;


		CharacterShow.CurShowNumEvent += ChangeCharacter;
	}

	void OnDisable ()
	{
		for (int i = 0; i < this.SwitchBtns.Length; i++) {
			this.SwitchBtns [i].OnDownUIItem -= SwitchButtonClick;
		}
		this.ClothesBuyBtn.OnClick -= this.BuyClothesBtn;
		

		CharacterShow.CurShowNumEvent -= ChangeCharacter;
	}

	Vector3 showPos = Vector3.zero;
	Vector3 hidePos = Vector3.forward * 3;

	private static Vector3 ClothesPreInitPos = new Vector3(-1.97f,1,0);
	private static Vector3 ClothesPreOffset = new Vector3(0.804f,-0.815f,0);
	public static int lineCellNum = 6;

	public static bool IsFemale(int id)
	{
		bool female = false;
		for (int i = 0; i < ConstItem.FemaleCharacters.Length; i++) {
			if(id == ConstItem.FemaleCharacters[i])
			{
				female = true;
			}
		}
		return female;
	}

	/// <summary>
	/// The column is index % 6 and the row is index / 6. For index 8 that is column 2, row 1,
	/// giving (-1.97 + 1.608, 1 - 0.815, 0) = (-0.362, 0.185, 0).
	/// </summary>
	public static Vector3 GetPos(int index)
	{
		return ClothesPreInitPos + (index % (lineCellNum) * (ClothesPreOffset.x * Vector3.right) + index / (lineCellNum) * (ClothesPreOffset.y * Vector3.up));
	}

	/// <summary>
	/// Up to two rows returns the fixed 1.01, and each further row adds 0.815 to a 0.585 base. For
	/// 20 items, ceil(20/6) = 4 rows gives 2 * 0.815 + 0.585 = 2.215; zero items gives 1.01.
	/// </summary>
	public float GetScrollLength(int num)
	{
		float result = 0;
		int line = Mathf.CeilToInt((float)num / (float)lineCellNum);
		if (line <= 2) {
			result = 1.01f;
		}
		else {
			result = (line - 2) * (-ClothesPreOffset.y) + 0.585f;
		}
		return result;
	}


	#region TV

	void CreateBtnLink ()
	{
		// Head links are appended after what btnArr already holds and are then addressed from
		// index 5, so the list must already contain five links.
		tk2dUIItem[] headBtns = CharacterScroll.instance.GetHeadBtns ();
		for (int i = 0; i < headBtns.Length; i++) {
			BtnLink headLink = new BtnLink ();
			headLink.keyBtn = headBtns [i];
			TVCtrl_UI.instance.scenesArr [8].btnArr.Add (headLink);
		}
		var links = TVCtrl_UI.instance.scenesArr [8].btnArr;
		int headStart = 5;
		for (int i = 0; i < headBtns.Length; i++) {
			links [i + headStart].upBtn = UpBarManager.instance.BackBtn;
			if (Util_zh.CheckValue (i - 1, 0, headBtns.Length)) {
				links [i + headStart].leftBtn = links [i + headStart - 1].keyBtn;
			} else {
				links [i + headStart].leftBtn = UpBarManager.instance.BackBtn;
			}

			if (Util_zh.CheckValue (i + 1, 0, headBtns.Length)) {
				links [i + headStart].rightBtn = links [i + headStart + 1].keyBtn;
			} else {
				// The last head wraps right to links 0 and 4, and those two links point back left
				// at it.
				links [i + headStart].rightBtn = links [0].keyBtn;
				links [i + headStart].rightBtn2 = links [4].keyBtn;
				links [0].leftBtn = links [i + headStart].keyBtn;
				links [4].leftBtn = links [i + headStart].keyBtn;
			}
		}

		// Item links are appended per manager in panel order. Each item joins its left neighbour
		// both ways, and an item six places on joins the item one row up both ways.
		for (int i = 0; i < DressMgrBaseArr.Length; i++) {
			var items = DressMgrBaseArr [i].GetDressItemArr ();
			int itemNum = items.Length;
			for (int j = 0; j < itemNum; j++) {
				BtnLink link = new BtnLink ();
				link.keyBtn = items [j].itemBtn;
				links.Add (link);
				link.upBtn = ClothesBuyBtn;

				if (Util_zh.CheckValue (j - 1, 0, itemNum)) {
					link.leftBtn = links [links.Count - 2].keyBtn;
					links [links.Count - 2].rightBtn = link.keyBtn;
				}

				if (Util_zh.CheckValue (j - lineCellNum, 0, itemNum)) {
					link.upBtn = links [links.Count - lineCellNum - 1].keyBtn;
					links [links.Count - lineCellNum - 1].downBtn = link.keyBtn;
				} else {
					// Top-row items lead up to the buy button, with the current panel's switch
					// link as the second choice.
					link.upBtn = ClothesBuyBtn;
					link.upBtn2 = links [curPanelNum].keyBtn;
				}
			}
		}
	}
	#endregion


	void ScreenAdaptation ()
	{
		// A positive offset shifts the view right by 0.3 per unit. A negative one shrinks the
		// scale by 0.1 per unit and shifts left by 0.4 per unit, so -0.5 drops the scale by 0.05
		// and moves x by -0.2.
		float off = UISceneManager.screenOffsetScale;
		if (off > 0) {
			this.transform.localPosition += Vector3.right * 0.3f * off;
		} else if (off < 0) {
			off = -off;
			this.transform.localScale -= Vector3.one * 0.1f * off;
			this.transform.localPosition += Vector3.left * 0.4f * off;
		}
	}

	void Start ()
	{
		// This runs in Start, after every Awake, because the category managers create their items
		// in Awake.
		if (GlobalData.isTVMode) {
			CreateBtnLink ();
		}
		StartCoroutine ("WaitForClick");
	}
	
	IEnumerator WaitForClick ()
	{
		yield return 1;
		SwitchButtonClick (SwitchBtns [0]);
	}


	void SwitchButtonClick (tk2dUIItem button)
	{
		for (int i = 0; i < SwitchBtns.Length; i++) {
			if (button == SwitchBtns [i]) {
				// The hide and the sprite reset use the old curPanelNum, so they must come before
				// the assignment. Sprite names are the DressType name of the index, then "Btn_",
				// then 0 for idle or 1 for selected.
				ClothesPanels [curPanelNum].localPosition = hidePos;
				ClothesPanels [i].localPosition = showPos;
				SwitchBtns [curPanelNum].GetComponent<tk2dSprite> ().SetSprite (ChangeButtonName (curPanelNum, 0));
				SwitchBtns [i].transform.GetComponent<tk2dSprite> ().SetSprite (ChangeButtonName (i, 1));
				curPanelNum = i;
				StartCoroutine("WaitForClick2",i);
				break;
			}
		}
	}

	IEnumerator WaitForClick2 (int i)
	{
		yield return 1;
		DressMgrBaseArr [i].ShowInfo ();
	}

	/// <summary>
	/// The index is ignored; the current panel refreshes one frame later.
	/// </summary>
	void ChangeCharacter (int index)
	{
		StartCoroutine ("WaitForFresh");
	}

	IEnumerator WaitForFresh ()
	{
		yield return 1;
		DressMgrBaseArr [curPanelNum].ShowInfo ();
	}

	string ChangeButtonName (int ButtonNum, int NameNum)
	{
		return string.Format ("{0}Btn_{1}", (DressType)ButtonNum, NameNum);
	}

	void BtnCursorMove (int oldValue, int newValue)
	{
		btnBG [oldValue].SetSprite ("BtnBG_0");
		btnBG [newValue].SetSprite ("BtnBG_1");
	}

	public void ShowDressSprite (string spriteName)
	{
		clothSprite.SetSprite (spriteName);
	}

	public delegate void BuyClothes (int clothesIndex);

	/// <summary>
	/// suitNum 3 means a single item. For it, the getType literal compared below shows the buy
	/// button with price and currency sprite while the item is locked, any other getType shows as
	/// the source label while locked, and hasBuySprite marks unlocked items. Any other suitNum
	/// hides the buy button and the owned mark and shows the suit sprites: "suitFemale" for 0,
	/// "suitMale" for 1, and the current sprite is kept otherwise.
	/// </summary>
	public void ShowClothesInfo (string getType, CurrencyType currencyType_0, int num, string spriteName, string name, string introduce,string attribute, BuyClothes callback, int index, bool isLock = true,int suitNum = 3)
	{
		this.IsLock = isLock;

		this.ClothesNameText.text = name;
		this.ClothesAttributeText.text = Util_zh.TextOfNewline (this.ClothesAttributeText, attribute, 200);

		this.callBackMethod = callback;
		this.clothesPrice = num;
		this.clothesIndex = index;
		this.currencyType = currencyType_0;

		this.ClothesSourceBG.SetActive (false);
		this.ClothesBuyBtn.gameObject.SetActive (false);

		notSuitSprite.gameObject.SetActive (suitNum != 3);
		suitSprite.gameObject.SetActive (suitNum != 3);

		if (suitNum == 3) {
			if (getType == "购买") {
				this.ClothesBuyBtn.gameObject.SetActive (IsLock);
				this.ClothesPriceSprite.SetSprite (currencyType.ToString ());
				this.ClothesPriceText.text = num.ToString ();
			} else {
				this.ClothesSourceBG.SetActive (IsLock);
				this.ClothesSourceText.text = getType.ToString ();
			}
			hasBuySprite.gameObject.SetActive(!IsLock);
		} else {
			hasBuySprite.gameObject.SetActive(false);
			this.ClothesBuyBtn.gameObject.SetActive (false);

			if(suitNum == 0)
			{
				suitSprite.SetSprite("suitFemale");
			}
			else if(suitNum == 1)
			{
				suitSprite.SetSprite("suitMale");
			}

		}
		if (GlobalData.isTVMode) {
			StartCoroutine (FreshTVCtrlBtn ());
		}


	}

	IEnumerator FreshTVCtrlBtn ()
	{

		yield return 1;

		// Item links are taken to start at index 10, with each earlier panel's items first. With
		// panels 0 and 1 holding 12 and 8 items and curPanelNum 2, startIndex is 10 + 20 = 30.
		int startIndex = 10;
		for (int i = 1; i <= curPanelNum; i++) {
			startIndex += DressMgrBaseArr[i-1].GetDressItemArr().Length;
		}

		for (int i = 0; i < SwitchBtns.Length; i++) {
			TVCtrl_UI.instance.scenesArr [8].btnArr [i].downBtn2 = TVCtrl_UI.instance.scenesArr [8].btnArr [startIndex].keyBtn;
		}
		TVCtrl_UI.instance.scenesArr [8].btnArr [SwitchBtns.Length].downBtn = TVCtrl_UI.instance.scenesArr [8].btnArr [startIndex].keyBtn;
		TVCtrl_UI.instance.scenesArr [8].btnArr [SwitchBtns.Length].upBtn = TVCtrl_UI.instance.scenesArr [8].btnArr [curPanelNum].keyBtn;
	}

	public void moveToValue(int index)
	{
		// Stopping first keeps two scroll animations from fighting. Both calls use the string
		// name, which StopCoroutine needs in order to match.
		StopCoroutine ("movetovalue");
		StartCoroutine ("movetovalue", index);
	}

	IEnumerator movetovalue(int index)
	{
		float cur = DressMgrBaseArr [curPanelNum].scroll.Value;
		// Each index step is 0.5 of scroll value. The loop runs 11 frames in 10 steps and ends
		// exactly on the target, so going from 0 to index 3 moves 0.15 per frame up to 1.5.
		float tar = 0.5f * index;
		float offset = tar - cur;
		int length = 11;
		for(int i = 0; i < length; i ++)
		{
			DressMgrBaseArr[curPanelNum].scroll.Value = cur + offset * i / (length - 1);
			yield return 1;
		}
	}

	void BuyClothesBtn ()
	{
		// The item index travels as the request's string parameter and returns in param to the
		// callback.
		SvrEventReceiver.ReqPayEvent (currencyType, clothesPrice, new SvrEventReceiver.DSvrEvent (this.BuyClothesBtnCallBack),clothesIndex.ToString());
	}

	void BuyClothesBtnCallBack (int flag, string param)
	{
		if (GlobalData.isTVMode) {
			TVCtrl_UI.instance.BackToPreBtn(-1);
		}
		// Flag 1 is success: the stored callback unlocks the item and the buy button hides. Flag 0
		// shows an error hint, and any other flag does nothing beyond the TV step back.
		if (flag == 1) {
			this.callBackMethod (int.Parse (param));
			this.ClothesBuyBtn.gameObject.SetActive (false);
			IsLock = false;

			if (GlobalData.isTVMode) {
				StartCoroutine (FreshTVCtrlBtn ());
			}
		} else if (flag == 0) {
			UIHintManager.instance.CreateHint ("服装购买数据有误！");
		}
	}
}
