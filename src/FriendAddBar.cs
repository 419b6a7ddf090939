/*
 * Shows one search result row. Setting the name, level, friend flag or head image updates its
 * label or sprite at once. Its buttons ask FriendAddManager to add the player, or open that
 * player's details.
 */
using UnityEngine;

public class FriendAddBar : MonoBehaviour
{
	public tk2dUIItem infoBtn;
	
	private string _addPlyerName;
	private int _level;
	private bool _isFriend;
	
	public long dbID;
	public EasyFontTextMesh nameText;
	public EasyFontTextMesh levelText;
	public tk2dUIItem checkBtn;
	public tk2dSprite headSprite;
	
	public string addPlyerName
	{
		get {return _addPlyerName;}
		set {
			_addPlyerName = value;
			nameText.text = _addPlyerName;
		}
	}
	
	public int level
	{
		get {return _level;}
		set {
			_level = value;
			// For a level of 12 the label reads Lv.12.
			levelText.text = "Lv." + _level;
		}
	}
	
	public bool isFriend
	{
		get {return _isFriend;}
		set {
			_isFriend = value;
			// Rows for players who are already friends, and the searcher's own row, get no add
			// button.
			checkBtn.gameObject.SetActive(!_isFriend);
		}
	}
	
	public string headImg{
		set{
			// A null value, or any value without the text CharacterHead_, falls back to
			// CharacterHead_0; a value such as CharacterHead_3 is used as given.
			if(value == null){
				headSprite.SetSprite("CharacterHead_0");
			}
			else if(value.Contains("CharacterHead_")){
				headSprite.SetSprite(value);
			}
			else
			{
				headSprite.SetSprite("CharacterHead_0");
			}
		}
	}
	
	void OnEnable()
	{
		checkBtn.OnClick += CheckBtnClick;
		infoBtn.OnClick += InfoBtn_OnClick;
	}
	
	void OnDisable()
	{
		checkBtn.OnClick -= CheckBtnClick;
		infoBtn.OnClick -= InfoBtn_OnClick;
	}

	#region BarBtnEvent
	/// <summary>
	///  打开玩家详细信息面板
	/// </summary>
	void InfoBtn_OnClick ()
	{
		ShowPlayerInfoMgr.Instance.ReqPlayerInfo( dbID ); //玩家详细信息面板
		UISoundMgr.instance.PlayerBtnSound();
	}
	
	void CheckBtnClick()
	{
		UISoundMgr.instance.PlayerBtnSound();
		FriendAddManager.instance.ReqAddFriend(dbID);
		checkBtn.gameObject.SetActive(false);
		// In TV mode the button stays active, but it can no longer be clicked and is not drawn.
		if(GlobalData.isTVMode){
			checkBtn.gameObject.SetActive(true);
			checkBtn.enabled = false;
			checkBtn.GetComponent<tk2dSprite>().renderer.enabled = false;
		}
	}
	#endregion
}
