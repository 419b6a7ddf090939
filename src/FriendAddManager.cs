/*
 * Runs the add-friend search panel. A search click checks the input and sends a query. Results
 * arrive through FriendSystem.SearchFriend, are parsed into FriendAddData, and each spawns a
 * FriendAddBar under the content transform. SortFriendSearchList then lays the bars out, sizes the
 * scroll area and, in TV mode, fills the remote-navigation links that CreateBtnLinkForTV
 * allocated. friendSearchList and friendSearchBarList hold one bar per entry in the same order,
 * and both are emptied before each new result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class FriendAddManager : MonoBehaviour
{
	public FriendAddBar BarPre;
	
	//好友搜索
	public Transform friendSearchContent;
	public Transform NoSearchResultHintText;//没有搜索结果时显示的文字
	public UIScrollableArea_zh friendSearchScroll;
	public UITextInput_zh searchInput;
	public tk2dUIItem searchBtn;
	
	public tk2dUIItem clearInputBtn;
	
	private List<FriendAddData> friendSearchList = new List<FriendAddData>();
	private List<FriendAddBar> friendSearchBarList = new List<FriendAddBar>();
	
	private float BarOffsetY = 0.96f;
	
	private Vector3 ShowPos = new Vector3(0, -0.40f, -0.01f);
	private Vector3 HidePos = new Vector3(0, -0.40f, 1f);
	
	public UIScrollableArea_zh scroll;
	
	public static FriendAddManager instance;
	
	void Awake () 
	{
		instance = this;
	}
	
	void OnEnable()
	{
		searchBtn.OnClick += SearchBtnClick;
		clearInputBtn.OnDown += ClearInputBtnClick;
		// SearchFriend and InputDeselectedEvt are static events, so they are removed in OnDisable;
		// otherwise a disabled panel would still receive them.
		FriendSystem.SearchFriend += SearchResultData;
		UITextInput_zh.InputDeselectedEvt += InputDeselected;
	}
	
	void OnDisable()
	{
		searchBtn.OnClick -= SearchBtnClick;
		clearInputBtn.OnDown -= ClearInputBtnClick;
		FriendSystem.SearchFriend -= SearchResultData;
		UITextInput_zh.InputDeselectedEvt -= InputDeselected;
	}
	
	#region scroll
	public void moveToValue(int index) {
		// Stopping by name first keeps two scroll animations from running at once; this works only
		// because the coroutine is started by name.
		StopCoroutine("movetovalue");
		StartCoroutine("movetovalue", index);
	}

	IEnumerator movetovalue(int index) {
		float cur = scroll.Value;
		float tar = 1.0f;
		// With three bars or fewer nothing moves. Otherwise the target is index/(count-1): five
		// bars and index 2 give 0.5, reached over nine frames with i from 0 to 8, so the last
		// frame lands exactly on the target.
		if (friendSearchBarList.Count > 3) {
			tar = 1.0f / (friendSearchBarList.Count - 1) * index;
			float offset = tar - cur;
			int length = 9;
			for (int i = 0; i < length; i++) {
				scroll.Value = cur + offset * i / (length - 1);
				yield return 1;
			}
		}
		yield break;
	}
	#endregion
	
	#region 申请添加好友
	public List<FriendAddBar> GetFriendAddList()
	{
		return friendSearchBarList;
	}
	
	/// <summary>
	///  请求添加该玩家
	/// </summary>
	public void ReqAddFriend(long dbID)
	{
		// The hint is shown as soon as the request is sent, without waiting for a reply.
		MonoSingleton<KBEMgr>.Instance.reqFriendAdd(dbID);
		UIHintManager.instance.CreateHint("已发送加好友消息！", new Vector3(0, 0.5f, -1), Space.World);
	}
	#endregion
	
	#region 搜素列表
	/// <summary>
	//  搜索好友返回列表数据
	/// </summary>
	private void  SearchResultData( List<object> searchDataList  )
	{
		ClearSearchResult();
		
		for(int i=0; i<searchDataList.Count; i++)
		{
			// Each entry must be a dictionary with name, dbid and level. headImg is optional; when
			// it is absent it stays null, and the bar shows the default head.
			Dictionary<string, object> searchFriendData = searchDataList[i] as Dictionary<string, object>;
			FriendAddData searchFriend = new FriendAddData();
			
			searchFriend.name = searchFriendData["name"] as string;
			searchFriend.dbID = System.Convert.ToInt64(searchFriendData["dbid"]);
			searchFriend.level = System.Convert.ToInt32(searchFriendData["level"]);
			if(searchFriendData.ContainsKey("headImg")){
				searchFriend.headImg = searchFriendData["headImg"].ToString();	
			}
			
			friendSearchList.Add(searchFriend);
		}
		
		if(searchDataList.Count == 0){
			UIHintManager.instance.CreateHint("未搜索到相关玩家！");
		}
		
		FriendAddBar bar = null;
		long dbid = MonoSingleton<KBEMgr>.Instance.GetDBID();
		
		for(int i=0; i<friendSearchList.Count; i++)
		{
			//实例化bar
			bar = BarPre.Spawn(transform.position+Vector3.forward);
			bar.transform.SetParent(friendSearchContent);
			bar.addPlyerName = friendSearchList[i].name;
			bar.dbID = friendSearchList[i].dbID;
			bar.level = friendSearchList[i].level;
			bar.headImg = friendSearchList[i].headImg;
			
			// Players already in the friend list, and the searcher's own dbID, are marked as
			// friends, which hides their add button.
			if(FriendSystem.friendDBIDList.Contains(bar.dbID) || dbid == bar.dbID){
				bar.isFriend = true;
			}
			
			friendSearchBarList.Add(bar);
		}
		
		// Links are allocated here, before SortFriendSearchList fills them in.
		if(GlobalData.isTVMode){
			CreateBtnLinkForTV();
		}
		
		SortFriendSearchList();
	}
	
	void CreateBtnLinkForTV()
	{
		//先清空
		TVCtrl_UI.instance.scenesArr[14].btnArrs[2].Clear();
		
		// Two empty links per bar: one for the info button and one for the check button.
		for(int i=0; i<friendSearchBarList.Count * 2; i++)
		{
			var btnLink = new BtnLink();
			
			TVCtrl_UI.instance.scenesArr[14].btnArrs[2].Add(btnLink);
		}
	}

	public void SortFriendSearchList()
	{
		Vector3 barPos = Vector3.zero;
		for(int i=0; i<friendSearchBarList.Count; i++)
		{
			// Bars step down by BarOffsetY from 1.26; the third bar (i = 2) sits at 1.26 - 1.92 =
			// -0.66.
			barPos.y = 1.26f - i * BarOffsetY;
			friendSearchBarList[i].transform.localPosition = barPos;
			friendSearchBarList[i].transform.localScale = Vector3.one;
		}
		
		NoSearchResultHintText.renderer.enabled = friendSearchBarList.Count == 0;
		
		if(friendSearchBarList.Count > 3){
			// Only bars past the third lengthen the scroll: five bars give 2 * 0.96 + 0.4 = 2.32.
			friendSearchScroll.ContentLength = (friendSearchBarList.Count-3)*BarOffsetY + 0.4f;
		}else{
			friendSearchScroll.ContentLength = 1.01f;
		}
		
		if(GlobalData.isTVMode){
			HandleBtnLinkForTV();
		}
	}
	
	void HandleBtnLinkForTV()
	{
		int length = friendSearchBarList.Count;
		int row = 2;
		
		int sceneIndex = 14;
		int layerIndex = 2;
		//先存按钮
		for(int i=0; i<length * row; i++)
		{
			// Links form a two-column grid: even index i holds the info button of bar i/2, and odd
			// index i holds that bar's check button.
			if(i%row == 0){
				TVCtrl_UI.instance.scenesArr[sceneIndex].btnArrs[layerIndex][i].keyBtn = friendSearchBarList[i/row].infoBtn;
			}
			else if(i%row == 1)
			{
				TVCtrl_UI.instance.scenesArr[sceneIndex].btnArrs[layerIndex][i].keyBtn = friendSearchBarList[i/row].checkBtn;
			}
		}
		
		//调整关系
		int remainder = 0;
		for(int i=0; i<length * row; i++)
		{
			remainder = i%row;
			if(remainder == 0)
			{
				// Up and down link to the same column one bar away when Util_zh.CheckValue accepts
				// that index. Otherwise the button links up to btnArr[10], and for an info button
				// btnArr[10], [9] and [8] also link down to it.
				if(Util_zh.CheckValue(i-row, 0, length*row)){
					TVCtrl_UI.instance.scenesArr[sceneIndex].btnArrs[layerIndex][i].upBtn = TVCtrl_UI.instance.scenesArr[sceneIndex].btnArrs[layerIndex][i-row].keyBtn;
				}else{
					TVCtrl_UI.instance.scenesArr[sceneIndex].btnArrs[layerIndex][i].upBtn = TVCtrl_UI.instance.scenesArr[sceneIndex].btnArr[10].keyBtn;
					TVCtrl_UI.instance.scenesArr[sceneIndex].btnArr[10].downBtn = TVCtrl_UI.instance.scenesArr[sceneIndex].btnArrs[layerIndex][i].keyBtn;
					
					TVCtrl_UI.instance.scenesArr[sceneIndex].btnArr[9].downBtn = TVCtrl_UI.instance.scenesArr[sceneIndex].btnArrs[layerIndex][i].keyBtn;
					TVCtrl_UI.instance.scenesArr[sceneIndex].btnArr[8].downBtn = TVCtrl_UI.instance.scenesArr[sceneIndex].btnArrs[layerIndex][i].keyBtn;
				}
				
				if(Util_zh.CheckValue(i+row, 0, length*row)){
					TVCtrl_UI.instance.scenesArr[sceneIndex].btnArrs[layerIndex][i].downBtn = TVCtrl_UI.instance.scenesArr[sceneIndex].btnArrs[layerIndex][i+row].keyBtn;
				}
			}
			else
			{
				if(Util_zh.CheckValue(i-row, 0, length*row))
				{
					TVCtrl_UI.instance.scenesArr[sceneIndex].btnArrs[layerIndex][i].upBtn = TVCtrl_UI.instance.scenesArr[sceneIndex].btnArrs[layerIndex][i-row].keyBtn;
				}else{
					TVCtrl_UI.instance.scenesArr[sceneIndex].btnArrs[layerIndex][i].upBtn = TVCtrl_UI.instance.scenesArr[sceneIndex].btnArr[10].keyBtn;
				}
				
				if(Util_zh.CheckValue(i+row, 0, length*row))
				{
					TVCtrl_UI.instance.scenesArr[sceneIndex].btnArrs[layerIndex][i].downBtn = TVCtrl_UI.instance.scenesArr[sceneIndex].btnArrs[layerIndex][i+row].keyBtn;
				}

				// Each check button and the info button to its left point at each other.
				TVCtrl_UI.instance.scenesArr[sceneIndex].btnArrs[layerIndex][i].leftBtn = TVCtrl_UI.instance.scenesArr[sceneIndex].btnArrs[layerIndex][i-1].keyBtn;

				TVCtrl_UI.instance.scenesArr[sceneIndex].btnArrs[layerIndex][i-1].rightBtn = TVCtrl_UI.instance.scenesArr[sceneIndex].btnArrs[layerIndex][i].keyBtn;
			}
		}
	}
	
	private void ClearSearchResult()
	{
		// When the data list is already empty nothing is destroyed or cleared, because bars are
		// created only from data entries.
		if(friendSearchList.Count == 0)
			return;
			
		friendSearchList.Clear();
		
		FriendAddBar bar = null;
		for(int i=0; i<friendSearchBarList.Count; i++)
		{
			bar = friendSearchBarList[i];
			Destroy(bar.gameObject);
		}
		
		friendSearchBarList.Clear();
		
		if(GlobalData.isTVMode){
			TVCtrl_UI.instance.scenesArr[14].btnArrs[2].Clear();
		}
	}
	#endregion
	
	#region UIbtn event
	/// <summary>
	/// 输入时失去焦点
	/// </summary>
	private void InputDeselected(GameObject obj) {
		// The event is raised for any input, so only this panel's search field is handled. Leaving
		// the field empty hides the results panel and the clear button.
		if(obj == searchInput.gameObject) {
			if(searchInput.Text == string.Empty) {
				SwitchShowPanel(false);
				clearInputBtn.gameObject.SetActive(false);
			} else {
				clearInputBtn.gameObject.SetActive(true);
			}
		}
    }
	
	void SearchBtnClick()
	{
		string searchContent = searchInput.Text;
		int Id_count = 7;
		if(searchContent != string.Empty)
		{
			// Exactly seven digits are treated as an ID, and the text is sent together with
			// SymmetricMethod.DecryptID of its value. Any other text is first checked for banned
			// words, then sent with 0.
			if(Regex.IsMatch(searchContent, "^\\d{"+Id_count+"}$")){
				int searchMessage = int.Parse(searchContent);
				KBEMgr.Instance.reqFriendResearch(searchContent,SymmetricMethod.DecryptID(searchMessage));
			}else{
				if(GlobalData.HasIllegalWord(searchContent) ){
					UIHintManager.instance.CreateHint("检测到敏感词汇！");
					return;
				}
				KBEMgr.Instance.reqFriendResearch( searchContent, 0 );
			}
			SwitchShowPanel(true);
		}
		else
		{
			UIHintManager.instance.CreateHint("搜索内容不能为空哦！");
			SwitchShowPanel(false);
		}
	}
	
	public void ClearInputBtnClick()
	{
		// Runs on press, and does nothing while the clear button is hidden.
		if(clearInputBtn.gameObject.activeSelf){
			searchInput.Text = string.Empty;
			SwitchShowPanel(false);
			ClearSearchResult();
			clearInputBtn.gameObject.SetActive(false);
			
			// 如果是TV模式，那么搜索清除按钮处理清除
			if (GlobalData.isTVMode && TVCtrl_UI.instance.curSceneIndex == 14) {
				TVCtrl_UI.instance.SetCurBtn(searchBtn);
			}
		}
	}
	#endregion
	
	private void SwitchShowPanel(bool isSearch)
	{
		// ShowPos and HidePos differ only in z, so the panel is moved in depth rather than
		// sideways.
		if(isSearch)
		{
			friendSearchScroll.transform.localPosition = ShowPos;
		}
		else
		{
			friendSearchScroll.transform.localPosition = HidePos;
		}
	}
}
