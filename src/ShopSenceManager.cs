/*
 * Shop screen: builds three pages of purchasable items (diamonds, coins and the manual category)
 * from parallel amount and price tables, using pooled ShopItem instances placed on a three-column
 * grid. In TV mode it also chains the items into BtnLink navigation entries. The tabs switch pages
 * through the currentPageNum setter, which hides the old page, shows the new one and swaps the tab
 * sprites. Clicking an item starts a pay call for diamonds, or a server event request for coins
 * and the manual category; for those two, a result flag of 0 shows a hint. moveToValue animates a
 * page's scroll bar to a given item.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopSenceManager : SceneModuleMove {

	/// <summary>
	/// Each get/payFor pair is indexed together: item i grants getX[i] and costs payForX[i].
	/// InitItem indexes the payFor tables with the get table's index, so each pair must have the
	/// same length.
	/// </summary>
	private int[] getCoin = new int[7]{600,3800,6600,13800,36000,75000,152000};
	private int[] getDiamond = new int[7]{60,198,348,818,2068,4128,8428};
	private int[] getManual = new int[4]{15,55,138,248};

	private int[] payForCoin = new int[7]{10,60,100,200,500,1000,2000};
	private int[] payForDiamond = new int[7]{6,18,30,68,168,328,648};
	private int[] payForManual = new int[4]{20,68,168,288};
	#region Event

	private int _currentPageNum;
	/// <summary>
	/// Does nothing when the value is unchanged. _currentPageNum starts at 0, so the first real
	/// change hides page 0 and resets its tab sprite.
	/// </summary>
	public int currentPageNum {
		get {
			return _currentPageNum;
		}
		set {
			if(_currentPageNum != value)
			{
				ShopPages[_currentPageNum].SetActive(false);
				ShopMenuBtns[_currentPageNum].GetComponent<tk2dSprite>().SetSprite("SwitchBtnBG_0");
				_currentPageNum = value;
				ShopPages[_currentPageNum].SetActive(true);
				ShopMenuBtns[_currentPageNum].GetComponent<tk2dSprite>().SetSprite("SwitchBtnBG_1");
			}
		}
	}

	#endregion
	#region DataCallBack
	public GameObject[] ShopPages;
	public Transform[] ShopContents;
	public tk2dUIItem[] ShopMenuBtns;

	public UIScrollableArea_zh[] scrolls;

	public ShopItem shopItemPre;
	private ShopItem tmpShopItem;

	public Transform BG;
	#endregion
	public static ShopSenceManager instance;

	public List<ShopItem> manualList = new List<ShopItem>();
	public List<ShopItem> diamondList = new List<ShopItem>();
	public List<ShopItem> coinList = new List<ShopItem>();
	/// <summary>
	/// The pool is created before the coroutine starts, because InitItem spawns from it.
	/// </summary>
	void Awake()
	{
		instance = this;
		ScreenAdaptation();

		ObjectPoolExtensions.CreatePool<ShopItem>(shopItemPre);
		StartCoroutine("CreateItem");
	}
	/// <summary>
	/// Waits one frame before building items and wiring the tabs, so the tabs only respond once
	/// every page has its items.
	/// </summary>
	private IEnumerator CreateItem()
	{
		yield return 1;
		InitItem();
		for(int i = 0;i < ShopMenuBtns.Length;i++)
		{
			ShopMenuBtns[i].OnDownUIItem += ShopMenuBtnClick;
		}
	}
	/// <summary>
	/// A positive offset widens the background along x by 0.2 per unit. A negative one shrinks the
	/// Scene child uniformly: for example, -0.5 subtracts 0.05 from each axis.
	/// </summary>
	private void ScreenAdaptation()
	{
		float scale = UISceneManager.screenOffsetScale;

		if(scale > 0)
		{
			BG.localScale += Vector3.right*0.2f*scale;
		}
		else if(scale < 0)
		{
			scale = -scale;
			transform.FindChild ("Scene").localScale -= Vector3.one*0.1f*scale;
		}
	}
	#region Event
	void OnDestroy()
	{
		for(int i = 0;i < ShopMenuBtns.Length;i++)
		{
			ShopMenuBtns[i].OnDownUIItem -= ShopMenuBtnClick;
		}
	}
	#endregion

	public void moveToValue(int type,int index)
	{
		StartCoroutine( movetovalue(type,index));
	}

	/// <summary>
	/// The target fraction is index/(count-1): with 7 diamond items, index 3 gives 0.5. Type 0
	/// reads the diamond list and type 1 the coin list; any other type keeps the target at 1. The
	/// loop moves the value linearly over 11 frames, with i=0 at the start and i=10 exactly on the
	/// target.
	/// </summary>
	private IEnumerator movetovalue(int type,int index)
	{
		float cur = scrolls[type].Value;
		float tar = 1;
		float offset = 0;
		if( type == 0 ){
			tar = 1f/( diamondList.Count - 1f )*(float)index;
		}
		else if( type == 1 ){
			tar = 1f/(coinList.Count-1f)*(float)index;
		}
		offset = tar - cur;
		int length = 11;
		for( int i = 0;i<length;++i ){
			scrolls[type].Value = cur + offset*(float)i/(float)(length-1);
			yield return 1;
		}
	}

	private void InitItem()
	{
		//钻石
		bool buyFirst = false;
		for(int i = 0;i < getDiamond.Length;i++)
		{
			tmpShopItem = ObjectPoolExtensions.Spawn<ShopItem>(shopItemPre);
			tmpShopItem.transform.SetParent(ShopContents[0]);
			tmpShopItem.transform.localPosition = GetItemPos(i);
			tmpShopItem.buyValue = getDiamond[i];
			tmpShopItem.priceValue = payForDiamond[i];
			tmpShopItem.shopType = ShopType.Diamond;
			tmpShopItem.shopIndex = i;
			// A missing key defaults to "False". Each category uses its own key prefix plus the
			// item index.
			tmpShopItem.isFirstBuy = bool.Parse(PlayerPrefs.GetString("BuyDiamond_"+i,buyFirst.ToString()));
			tmpShopItem.InitItem();
			diamondList.Add(tmpShopItem);
		}
		
		// Each item links left to the previous item, and the previous entry, the last one in
		// btnArr, links right to it; the first item links left to the back button. Items in the
		// first row link up to their tab, the others to the item three places back. Down links go
		// three places ahead only when that item exists: with 7 items, index 3 links down to 6,
		// but index 4 has no down link.
		if(GlobalData.isTVMode)
		{
			for(int i = 0;i < getDiamond.Length;i++)
			{
				BtnLink btnLink = new BtnLink();
				btnLink.keyBtn = diamondList[i].btn;
				if(i != 0)
				{
					btnLink.leftBtn = diamondList[i-1].btn;
					TVCtrl_UI.instance.scenesArr[4].btnArr[TVCtrl_UI.instance.scenesArr[4].btnArr.Count-1].rightBtn = btnLink.keyBtn;
				}
				else
				{
					btnLink.leftBtn = UpBarManager.instance.BackBtn;
				}
				if(i < 3)
				{
					btnLink.upBtn = ShopMenuBtns[0];
				}
				else
				{
					btnLink.upBtn = diamondList[i-3].btn;
				}
				if(i < getDiamond.Length-3)
				{
					btnLink.downBtn = diamondList[i+3].btn;
				}

				TVCtrl_UI.instance.scenesArr[4].btnArr.Add(btnLink);
			}
		}
		//金币

		for(int i = 0;i < getCoin.Length;i++)
		{
			tmpShopItem = ObjectPoolExtensions.Spawn<ShopItem>(shopItemPre);
			tmpShopItem.transform.SetParent(ShopContents[1]);
			tmpShopItem.transform.localPosition = GetItemPos(i);
			tmpShopItem.buyValue = getCoin[i];
			tmpShopItem.priceValue = payForCoin[i];
			tmpShopItem.shopType = ShopType.Coin;
			tmpShopItem.shopIndex = i;
			tmpShopItem.isFirstBuy = bool.Parse(PlayerPrefs.GetString("BuyCoin_"+i,buyFirst.ToString()));
			tmpShopItem.InitItem();
			coinList.Add(tmpShopItem);
		}
		
		if(GlobalData.isTVMode)
		{
			for(int i = 0;i < getCoin.Length;i++)
			{
				BtnLink btnLink = new BtnLink();
				btnLink.keyBtn = coinList[i].btn;
				if(i != 0)
				{
					btnLink.leftBtn = coinList[i-1].btn;
					TVCtrl_UI.instance.scenesArr[4].btnArr[TVCtrl_UI.instance.scenesArr[4].btnArr.Count-1].rightBtn = btnLink.keyBtn;
				}
				else
				{
					btnLink.leftBtn = UpBarManager.instance.BackBtn;
				}
				if(i < 3)
				{
					btnLink.upBtn = ShopMenuBtns[1];
				}
				else
				{
					btnLink.upBtn = coinList[i-3].btn;
				}
				if(i < getCoin.Length-3)
				{
					btnLink.downBtn = coinList[i+3].btn;
				}

				TVCtrl_UI.instance.scenesArr[4].btnArr.Add(btnLink);
			}
		}

		
		//体力
		for(int i = 0;i < getManual.Length;i++)
		{
			tmpShopItem = ObjectPoolExtensions.Spawn<ShopItem>(shopItemPre);
			tmpShopItem.transform.SetParent(ShopContents[2]);
			tmpShopItem.transform.localPosition = GetItemPos(i);
			tmpShopItem.buyValue = getManual[i];
			tmpShopItem.priceValue = payForManual[i];
			tmpShopItem.shopType = ShopType.Manual;
			tmpShopItem.shopIndex = i;
			tmpShopItem.isFirstBuy = bool.Parse(PlayerPrefs.GetString("BuyManual_"+i,buyFirst.ToString()));
			tmpShopItem.InitItem();
			manualList.Add(tmpShopItem);
		}

		if(GlobalData.isTVMode)
		{
			for(int i = 0;i < getManual.Length;i++)
			{
				BtnLink btnLink = new BtnLink();
				btnLink.keyBtn = manualList[i].btn;
				if(i != 0)
				{
					btnLink.leftBtn = manualList[i-1].btn;
					TVCtrl_UI.instance.scenesArr[4].btnArr[TVCtrl_UI.instance.scenesArr[4].btnArr.Count-1].rightBtn = btnLink.keyBtn;
				}
				else
				{
					btnLink.leftBtn = UpBarManager.instance.BackBtn;
				}
				if(i < 3)
				{
					btnLink.upBtn = ShopMenuBtns[2];
				}
				else
				{
					btnLink.upBtn = manualList[i-3].btn;
				}
				if(i < getManual.Length-3)
				{
					btnLink.downBtn = manualList[i+3].btn;
				}
				
				TVCtrl_UI.instance.scenesArr[4].btnArr.Add(btnLink);
			}
		}

	}

	/// <summary>
	/// Reused for every call, so GetItemPos returns a copy of this shared vector.
	/// </summary>
	private Vector3 tmpPos = Vector3.zero;
	/// <summary>
	/// The column (index % 3) gives x of -2.63, 0 or 2.63. Each row (index / 3) lowers y by 1.87
	/// from 0.98: index 4 gives (0, -0.89).
	/// </summary>
	private Vector3 GetItemPos(int index)
	{
		tmpPos.x = 2.63f*(index%3-1);
		tmpPos.y = -1.87f*(index/3)+0.98f;
		
		return tmpPos;
	}

	/// <summary>
	/// In TV mode, entry 3 of the up bar links down to the selected tab. Only one of the first
	/// three entries in scenesArr[4] gets a down link, pointing to the first item of the selected
	/// page; then focus moves to that tab.
	/// </summary>
	public void SwitchPage(int index)
	{
		currentPageNum = index;
		
		if(GlobalData.isTVMode)
		{
			if(currentPageNum == 0)
			{
				TVCtrl_UI.instance.upBarBtnArr.btnArr[3].downBtn = ShopMenuBtns[0];

				TVCtrl_UI.instance.scenesArr[4].btnArr[0].downBtn = diamondList[0].btn;
				TVCtrl_UI.instance.scenesArr[4].btnArr[1].downBtn = null;
				TVCtrl_UI.instance.scenesArr[4].btnArr[2].downBtn = null;
				TVCtrl_UI.instance.SetCurBtn(ShopMenuBtns[0]);
			}
			else if(currentPageNum == 1)
			{
				TVCtrl_UI.instance.upBarBtnArr.btnArr[3].downBtn = ShopMenuBtns[1];
				TVCtrl_UI.instance.scenesArr[4].btnArr[0].downBtn = null;
				TVCtrl_UI.instance.scenesArr[4].btnArr[1].downBtn = coinList[0].btn;
				TVCtrl_UI.instance.scenesArr[4].btnArr[2].downBtn = null;
				TVCtrl_UI.instance.SetCurBtn(ShopMenuBtns[1]);
			}
			else if(currentPageNum == 2)
			{
				TVCtrl_UI.instance.upBarBtnArr.btnArr[3].downBtn = ShopMenuBtns[2];
				TVCtrl_UI.instance.scenesArr[4].btnArr[0].downBtn = null;
				TVCtrl_UI.instance.scenesArr[4].btnArr[1].downBtn = null;
				TVCtrl_UI.instance.scenesArr[4].btnArr[2].downBtn = manualList[0].btn;
				TVCtrl_UI.instance.SetCurBtn(ShopMenuBtns[2]);
			}
		}
	}

	/// <summary>
	/// Overload for index-based callers; the button overload maps the button back to its index.
	/// </summary>
	public void ShopMenuBtnClick(int Index)
	{
		ShopMenuBtnClick(ShopMenuBtns[Index]);
	}

	private void ShopMenuBtnClick(tk2dUIItem button)
	{
		for(int i = 0;i < ShopMenuBtns.Length;i++)
		{
			if(button == ShopMenuBtns[i])
			{
				SwitchPage(i);
			}
		}
	}

	/// <summary>
	/// 支付逻辑
	/// </summary>
	public void ShopItemClick(ShopItem shopItem,bool isFirstBuy = false)
	{
		UISoundMgr.instance.PlayBuyThingsSound();
		int buyValue = shopItem.buyValue;
		if(isFirstBuy)
		{
			buyValue = buyValue * 2;
		}
		if(shopItem.shopType == ShopType.Diamond)
		{
			MonoSingleton<LORVOTEC>.Instance.CallPay(shopItem.priceValue.ToString(), MonoSingleton<KBEMgr>.Instance.GetDBID()+"a"+shopItem.buyValue.ToString(), "购买"+shopItem.buyValue.ToString()+"钻石");
		}
		else if(shopItem.shopType == ShopType.Coin)
		{
			SvrEventReceiver.ReqEvent("3:1:"+shopItem.shopIndex,new SvrEventReceiver.DSvrEvent(ShopItemClickCallBack),"Coin");
		}
		else if(shopItem.shopType == ShopType.Manual)
		{
			SvrEventReceiver.ReqEvent("3:2:"+shopItem.shopIndex,new SvrEventReceiver.DSvrEvent(ShopItemClickCallBack),"Manual");
		}
	}

	/// <summary>
	/// Only a flag of 0 has an effect: a hint chosen by the label passed with the request. Every
	/// other flag is ignored here.
	/// </summary>
	private void ShopItemClickCallBack(int flag,string param)
	{
		if(flag == 0)
		{
			if(param == "Diamond")
			{
				UIHintManager.instance.CreateHint("暂未开放钻石购买！");
			}
			else if(param == "Coin")
			{
				UIHintManager.instance.CreateHint("可兑换钻石不足！");
			}
			else if(param == "Manual")
			{
				UIHintManager.instance.CreateHint("可兑换钻石不足！");
			}
		}
	}
}
