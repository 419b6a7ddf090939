/*
 * Shows one pending friend request row. Setting the name, level or head image updates its label or
 * sprite, and its buttons answer the request through FriendApplyManager or open the player's
 * details.
 */
using UnityEngine;

public class FriendApplyBar : MonoBehaviour
{
	public tk2dUIItem infoBtn;
	
	private string _applyerName;
	private int _level;
	
	public long dbID;
	public EasyFontTextMesh nameText;
	public EasyFontTextMesh levelText;
	public tk2dUIItem deleteBtn;
	public tk2dUIItem checkBtn;
	public tk2dSprite headSprite;
	
	public string applyerName
	{
		get {return _applyerName;}
		set {
			_applyerName = value;
			nameText.text = _applyerName;
		}
	}
	
	public int level
	{
		get {return _level;}
		set {
			_level = value;
			levelText.text = "Lv." + _level;
		}
	}
	
	/// <summary>
	/// Null, or any value without the text CharacterHead_, shows CharacterHead_0.
	/// </summary>
	public string headImg{
		set{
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
	
	/// <summary>
	/// Handlers are added on enable and removed on disable, so a re-enabled row never handles a
	/// click twice.
	/// </summary>
	void OnEnable()
	{
		deleteBtn.OnClick += DeleteBtnClick;
		checkBtn.OnClick += CheckBtnClick;
		infoBtn.OnClick += InfoBtn_OnClick;
	}
	
	void OnDisable()
	{
		deleteBtn.OnClick -= DeleteBtnClick;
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
	
	void DeleteBtnClick()
	{
		UISoundMgr.instance.PlayerBtnSound();
		// The delete button answers with 0 and the check button with 1; both pass the row's dbID.
		FriendApplyManager.instance.ResponseAddFriendReq(dbID, 0);
	}
	
	void CheckBtnClick()
	{
		UISoundMgr.instance.PlayerBtnSound();
		FriendApplyManager.instance.ResponseAddFriendReq(dbID, 1);
	}
	#endregion
}
