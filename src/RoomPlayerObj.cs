/*
 * Shows one player card in the room screen: name, level, PvP credit rank, mount, win streak and a
 * character model, plus a kick button and an info button. InitPlayerInfo copies the public fields
 * into the widgets, then calls SetState with the room's current state. roomPlot, the slot number,
 * picks the kick and info button positions and must be 0 to 3. For each room state, SetState moves
 * the info button and shows or hides the owner icon and the kick button.
 */
using UnityEngine;
using System.Collections;

/// <summary>
///再玩一次界面头像脚本 用于处理玩家信息 
/// 1.字体的层级问题需要设置 伤害类要求大于背板 多玩家情况下 要防止之间的遮挡
/// </summary>
public class RoomPlayerObj : MonoBehaviour
{
    private bool _isFriend = false;//是否是好友
    private bool _isRoomOwner = true;//是否是队长
    public int roomPlot = 0;//玩家房间位置 用于判断是否为队长
    public int roleID = 1;
    public int clothID = 0;
    public int faceAccessoryID;
    public int headAccessoryID;
    public int mountID = 0;
    public int pvpCredit = 0;
    public int roleLevel = 0;
    public int winCount = 0;
    public int playerLevel = 1;
    public string playerName = string.Empty;

    public bool isFriend { get { return _isFriend; } set { _isFriend = value; } }
    public bool isRoomOwner { get { return _isRoomOwner; } set { _isRoomOwner = value; } }
    private bool _isPlayer;
    public bool isPlayer { get { return _isPlayer; } set { _isPlayer = value; } }
    public long DBID;//玩家数据库ID
    public tk2dSprite pvpCreditLevelNameSprite;
    public tk2dSprite pvpCreditLevelNumSprite;
    public tk2dSprite roomOwnerSprite;
    public EasyFontTextMesh playerNameText;
    public EasyFontTextMesh roleLevelText;
    public EasyFontTextMesh creditText;
    public tk2dSprite mountSprite;
    public tk2dSprite FrameSprite;
    public tk2dSprite winSprite;
    public tk2dTextMesh winText;
    public tk2dUIItem kickFriendBtn;
    public tk2dUIItem infoBtn;
    public tk2dSprite BGCardSprite;

    public CharacterAnimationControl roleObj;

    private float[] infoBtnOffsetArr = new float[] { 0.5f, 0.2f, -0.2f, -0.5f };
    /// <summary>
    /// Three groups of four positions, one per slot: index roomPlot for readyMatch, roomPlot + 4
    /// for isMatching and roomPlot + 8 for completeMatch.
    /// </summary>
    private Vector3[] infoBtnPosArr = new Vector3[]{new Vector3(1.2f, 1.29f,-0.1f), new Vector3(0.8f, 1.17f, -0.1f), new Vector3(0.4f, 1.19f, -0.1f), new Vector3(0.3f, 1.38f, -0.1f),
                                                                                        new Vector3(1.24f, 0.74f, -0.1f), new Vector3(0.78f, 0.77f, -0.1f), new Vector3(0.35f, 0.77f, -0.1f), new Vector3(0.29f, 0.92f, -0.1f),
                                                                                        new Vector3(0.8f, 1.39f, -0.1f),new Vector3(0.7f, 1.39f, -0.1f), new Vector3(0.65f, 1.39f, -0.1f), new Vector3(0.55f, 1.39f, -0.1f)};
    /// <summary>
    /// Kick button position for each slot, indexed by roomPlot 0 to 3.
    /// </summary>
    private Vector3[] kickBtnPosArr = new Vector3[] { new Vector3(0.557f, -0.274f, 0f), new Vector3(0.255f, -0.426f, 0f), new Vector3(-0.255f, -0.426f, 0f), new Vector3(-0.557f, -0.274f, 0f) }; 

    void Awake()
    {
        StartCoroutine(SetLayer());
    }
    IEnumerator SetLayer()
    {
        // Sorting orders layer the card from back to front: frame -4, owner icon and shadow -3,
        // mount and texts 0, character parts 1 to 4, kick button backing 5.
        FrameSprite.SortingOrder = -4;
        kickFriendBtn.transform.parent.GetComponent<tk2dSprite>().SortingOrder = 5;
        roomOwnerSprite.SortingOrder = -3;
        mountSprite.SortingOrder = 0;
        playerNameText.renderer.sortingOrder = 0;
        roleLevelText.renderer.sortingOrder = 0;
        creditText.renderer.sortingOrder = 0;
        roleObj.transform.FindChild("Shadow").renderer.sortingOrder = -3;
        yield return 1;
        // The character part children are looked up by name and ordered one frame after the rest.
        roleObj.transform.FindChild("BodyAnimatedLWFSprite").renderer.sortingOrder = 1;
        roleObj.transform.FindChild("HeadAnimatedLWFSprite").renderer.sortingOrder = 2;
        roleObj.transform.FindChild("FaceAnimatedLWFSprite").renderer.sortingOrder = 3;
        roleObj.transform.FindChild("HatAnimatedLwfSprite").renderer.sortingOrder = 4;
    }

    void OnEnable()
    {
        // Both buttons act on press (OnDown).
        kickFriendBtn.OnDown += KickFriendBtnClick;
        infoBtn.OnDown += InfoBtn_OnClick;
    }

    void OnDisable()
    {
        kickFriendBtn.OnDown -= KickFriendBtnClick;
        infoBtn.OnDown -= InfoBtn_OnClick;
    }

    public void InitPlayerInfo()
    {
        playerNameText.text = playerName;
        roleLevelText.text = playerLevel.ToString();
        creditText.text = pvpCredit.ToString();

        kickFriendBtn.transform.localPosition = kickBtnPosArr[roomPlot];

        // Rank and sub-level both come from the credit value; the card background uses the rank
        // plus one.
        int creditLevel = AccountInformation.GetPvpCreditDan(pvpCredit);
        int creditDanLevel = AccountInformation.GetPvpCreditDanLevel(pvpCredit);
        pvpCreditLevelNameSprite.SetSprite("levelText_" + creditLevel);
        BGCardSprite.SetSprite("BGCard_" + (creditLevel + 1));
        pvpCreditLevelNumSprite.renderer.enabled = true;
        // Sub-level numbers exist only below rank 5; for example, rank 5 hides the number sprite.
        if (creditLevel < 5)
            pvpCreditLevelNumSprite.SetSprite("levelNum_" + creditLevel + "_" + creditDanLevel);
        else
            pvpCreditLevelNumSprite.renderer.enabled = false;

        mountSprite.renderer.enabled = true;
        // mountID 0 means no mount; otherwise the sprite index is one less, so mountID 3 shows
        // "Pet_2".
        if (mountID > 0)
            mountSprite.SetSprite("Pet_" + (mountID - 1));
        else
            mountSprite.renderer.enabled = false;

        // The win count is shown only for a streak of two or more.
        if (winCount >= 2)
        {
            winText.text = winCount.ToString();
            winText.renderer.enabled = true;
            winSprite.renderer.enabled = true;
        }
        else
        {
            winText.renderer.enabled = false;
            winSprite.renderer.enabled = false;
        }

        roleObj.InitCharacter(roleID, clothID, faceAccessoryID, headAccessoryID, 0);

        SetState(RoomControl.instance.RoomState);
    }

    void AddFriendBtnClick()
    {
        FriendAddManager.instance.ReqAddFriend(DBID);
    }

    void KickFriendBtnClick()
    {
        // Asks the server to remove this player from the team by database ID.
        KBEMgr.Instance.reqSubFriendToTeam(DBID);
    }

    public void CharacterClick(int animIndex, int tapIndex)
    {
        // Forwards the tap with this card's slot so RoomControl knows which player was tapped.
        RoomControl.instance.TriggerCharacterClick(roomPlot, animIndex, tapIndex);
    }

    public void SetState(ROOMSTATE state)
    {
        // The none state changes nothing and leaves the card as it was.
        if (state == ROOMSTATE.none)
            return;
        if (state == ROOMSTATE.readyMatch)
        {
            // The owner icon follows this card; the kick button shows only when the local user
            // owns the room and this card belongs to someone else.
            roomOwnerSprite.renderer.enabled = _isRoomOwner;
            //try kick
            if (RoomControl.instance.isRoomOwner && !isRoomOwner)
                kickFriendBtn.transform.parent.gameObject.SetActive(true);
            else
                kickFriendBtn.transform.parent.gameObject.SetActive(false);

            infoBtn.transform.localPosition = infoBtnPosArr[roomPlot];
        }
        else
        {
            roomOwnerSprite.renderer.enabled = false;
            kickFriendBtn.transform.parent.gameObject.SetActive(false);
            // Example: slot 2 while matching uses index 6. Any other state here keeps the last
            // position.
            if (state == ROOMSTATE.isMatching)
                infoBtn.transform.localPosition = infoBtnPosArr[roomPlot + 4];
            else if (state == ROOMSTATE.completeMatch)
                infoBtn.transform.localPosition = infoBtnPosArr[roomPlot + 8];
        }
    }

    void InfoBtn_OnClick()
    {
        // Requests this player's profile by DBID and plays the button sound.
        ShowPlayerInfoMgr.Instance.ReqPlayerInfo(DBID);
        UISoundMgr.instance.PlayerBtnSound();
    }
}
