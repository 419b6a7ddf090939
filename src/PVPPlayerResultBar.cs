/*
 * One row of the PVP result screen for a single player. The caller fills the public fields,
 * including the raw awardInfo string, and then calls InitBar. InitBar parses that string into
 * awardList and the extra coin, cup and credit values, decides whether to offer the add-friend
 * button, and draws the row through InitBarShow. In normal mode the row shows award icons only;
 * ladder mode also shows credit and cup changes.
 */
using UnityEngine;
using System.Collections.Generic;


public class PVPPlayerResultBar : MonoBehaviour {

	public long dbid;
	public int rank;
	new public string name;
	public float spendTime;
	public int winCount;
	public bool isMe = false;
	public bool isFriend = false;
	public string awardInfo;

	private int curPvpCredit;
	public int changePvpCredit;

	private bool isFinish = false;

	public int EXPValue;
	public int CupValue;
	public int exCoinValue;
	public int exCupValue;

	public int ticket_1000g;
	public int ticket_10d;

	public List<Award> awardList = new List<Award>();

	private GameModeType gameType;
	private PVPLadderPay pvpPay;
	/// <summary>
	/// Write-only: null, or any name without CharacterHead_, falls back to CharacterHead_0, so
	/// headSprite must be assigned before this is set.
	/// </summary>
	public string headImg{
		set{
			if(value == null){
				headSprite.SetSprite("CharacterHead_0");
			}else{
				if(value.Contains("CharacterHead_")){
					headSprite.SetSprite(value);
				}else{
					headSprite.SetSprite("CharacterHead_0");
				}
			}
		}
	}

    #region ui相关
    [HideInInspector] public TextMesh nameText;
    [HideInInspector] public TextMesh timeText;
    [HideInInspector] public TextMesh pvpCreditText;
    [HideInInspector] public TextMesh cupNumText;
    [HideInInspector] public tk2dSprite[] awardSprite;
    [HideInInspector] public TextMesh[] awardNumText;
    [HideInInspector] public tk2dSprite rankSprite;
    [HideInInspector] public tk2dSprite HeadFrame;
    [HideInInspector] public tk2dSprite headSprite;
    [HideInInspector] public tk2dSprite MyFrame;
    [HideInInspector] public tk2dUIItem infoBtn;
    [HideInInspector] public tk2dUIItem addFriendBtn;
    [HideInInspector] public tk2dSprite friendSprite;
    #endregion

    /// <summary>
    /// Both buttons must be assigned before enabling; pairing this with OnDisable stops handlers
    /// from stacking across enable cycles.
    /// </summary>
    private void OnEnable()
    {
        infoBtn.OnClick += InfoBtn_OnClick;
        addFriendBtn.OnClick += addFriendBtn_OnClick;
    }

    private void OnDisable()
    {
        infoBtn.OnClick -= InfoBtn_OnClick;
        addFriendBtn.OnClick -= addFriendBtn_OnClick;
    }
		
	public void InitBar()
    {
		gameType = GlobalData.gameModeType;

		string curAwardInfo = string.Empty;
		string exCoinInfo = string.Empty;
		string exPVPCreditInfo = string.Empty;
		// The normal-mode string is awards|extra, e.g. 4:100,5:2|4:50 gives awards 4:100,5:2 and
		// extra coin 4:50.
		if(gameType == GameModeType.PVPNormal){
            if (awardInfo.Contains ("|")) {
                string[] pveInfoArr = awardInfo.Split ('|');

                curAwardInfo = pveInfoArr [0];
                exCoinInfo = pveInfoArr [1];
            } else {

                curAwardInfo = awardInfo;
            }

        }else if(gameType == GameModeType.PVPLadder){

            // Ladder mode adds a credit part after &, e.g. 4:100|16:3&1200,-30 gives awards 4:100,
            // extra 16:3 and credit text 1200,-30.
            string[] tmpAward = awardInfo.Split('&');
            if (tmpAward.Length > 1)
                exPVPCreditInfo = tmpAward[1];
			
            if (tmpAward[0].Contains("|"))
            {
                string[] tmpInfo = tmpAward[0].Split('|');

                curAwardInfo = tmpInfo[0];
                exCoinInfo = tmpInfo[1];
            }
            else
            {

                curAwardInfo = tmpAward[0];
            }
        }

        int key = 0;
		int value = 0;
        // Each comma-separated pair is key:value and goes to JudgeKey; a pair that is empty or not
        // numeric makes int.Parse throw.
        string[] curInfoArr = curAwardInfo.Split(',');
        for (int i = 0; i < curInfoArr.Length; i++)
        {
            string[] tmpInfo = curInfoArr[i].Split(':');

            key = int.Parse(tmpInfo[0]);
            value = int.Parse (tmpInfo [1]);

            JudgeKey(key, value);
        }
			
		// Only extra keys 4 and 16 are kept: 4 feeds exCoinValue, which is added to the coin award
		// in normal mode, and 16 feeds exCupValue for the ladder cup text.
		if(exCoinInfo != string.Empty)
        {
			string[] tmpInfo = exCoinInfo.Split(':');
			if(tmpInfo[0] == "4"){
				exCoinValue = int.Parse(tmpInfo[1]);
			}else if(tmpInfo[0] == "16"){
				exCupValue = int.Parse(tmpInfo[1]);
			}
			
        }
		
		// The first number overwrites any credit set by key 8; the second is the change shown in
		// ladder mode.
		if(exPVPCreditInfo != string.Empty)
        {
			string[] tmpInfo = exPVPCreditInfo.Split(',');
			curPvpCredit = int.Parse(tmpInfo[0]);
			changePvpCredit = int.Parse(tmpInfo[1]);
        }
		
		// The add-friend button is offered to anyone who is neither the local account nor already
		// in the friend list.
		if(dbid != MonoSingleton<KBEMgr>.Instance.GetDBID() && !FriendSystem.friendDBIDList.Contains(dbid)){
			isShowAddBtn = true;
		}
        //show ui list
        InitBarShow();
    }

    private void InitBarShow()
    {
		//show name
		nameText.text = name;

		//time spned
		timeText.text = ((int)(spendTime / 60)).ToString("00") + ":"+((int)(spendTime % 60)).ToString("00")+":"+((int)((spendTime%1)*60)).ToString("00");
		if(spendTime <= 0){
			timeText.text = "未完成";
		}

        //pic of rank
        rankSprite.SetSprite("PVPRank_" + rank);

		MyFrame.renderer.enabled = isMe;
		
		//show awards
		if(gameType == GameModeType.PVPNormal){

			pvpCreditText.transform.parent.gameObject.SetActive(false);
			cupNumText.transform.parent.gameObject.SetActive(false);
			
			// awardSprite and awardNumText need at least as many entries as awardList; each icon
			// sits 0.66 right of the previous one, so i = 2 lands at x = 2.76.
			for(int i=0; i<awardList.Count; ++i)
			{
				awardSprite[i].gameObject.SetActive(true);
                awardSprite[i].transform.localPosition = Vector3.right * (1.44f + 0.66f * i);
                if (awardList[i].awardType == AwardType.coin)
                {
                    awardSprite[i].SetSprite("coin");
					// Coin shows the base plus the extra, e.g. 100 + 50 shows +150.
					awardNumText[i].text = "+"+(exCoinValue+awardList[i].awardNum);
                }
				else if (awardList[i].awardType == AwardType.diamond)
                {
					awardSprite[i].SetSprite("diamond");
					awardNumText[i].text = "+"+awardList[i].awardNum;
                }
				else if (awardList[i].awardType == AwardType.manual)
                {
					awardSprite[i].SetSprite("manual");
					awardNumText[i].text = "+"+awardList[i].awardNum;
                }
			}
		}else if(gameType == GameModeType.PVPLadder){

			pvpCreditText.transform.parent.gameObject.SetActive(true);
			
			int showPvpCredit = curPvpCredit+changePvpCredit;
            if (showPvpCredit < 0)
                showPvpCredit = 0;

			string pvpCreditSignalStr = string.Empty;
            if (changePvpCredit > 0)
                pvpCreditSignalStr = "+";
			
			// A plus is added only for gains; a loss keeps its own minus, and zero shows 0.
			pvpCreditText.text = string.Format(pvpCreditSignalStr+"{0}", changePvpCredit);
            if (exCupValue >= 0)
                cupNumText.text = string.Format("+{0}", exCupValue);
            else
                cupNumText.text = string.Format("{0}", exCupValue);

			for(int i=0; i<awardList.Count; ++i)
			{
				awardSprite[i].gameObject.SetActive(true);
                awardSprite[i].transform.localPosition = Vector3.right * (1.44f + 0.66f * i);
                awardNumText[i].text = "+" + awardList[i].awardNum;
                if (awardList[i].awardType == AwardType.coin)
                {
                    awardSprite[i].SetSprite("coin");
                }
                else if (awardList[i].awardType == AwardType.diamond)
                {
                    awardSprite[i].SetSprite("diamond");
                }
                else if (awardList[i].awardType == AwardType.manual)
                {
                    awardSprite[i].SetSprite("manual");
                }
			}
		}
		
    }

    /// <summary>
    /// Keys 4 to 6 become award entries in input order, so a repeated key 4 adds a second coin
    /// entry; other listed keys just set a field, and unknown keys are ignored.
    /// </summary>
    private void JudgeKey(int key, int value)
	{
		switch(key){

		case 4://coin
			AddAward (AwardType.coin, value);
			break;
		case 5://spar
			AddAward (AwardType.diamond, value);
			break;
		case 6://manual
			AddAward (AwardType.manual,value);
			break;
		case 7:
			EXPValue = value;
			break;
		case 8:
			curPvpCredit = value;
			break;
		case 10:
			ticket_1000g = value;
			break;
		case 11:
			ticket_10d = value;
			break;
		case 16:
			CupValue = value;
			break;
		}

    }

    private void AddAward(AwardType type, int value){
        Award award = new Award();
        award.awardType = type;
		award.awardNum = value;

		awardList.Add (award);
    }
	
	private void InfoBtn_OnClick(){
		ShowPlayerInfoMgr.Instance.ReqPlayerInfo(dbid);
	}
	
	/// <summary>
	/// Moves TV-mode selection to the info button before this one is hidden, sends the request
	/// once, then asks PVPEndStat to refresh its add-all control.
	/// </summary>
	private void addFriendBtn_OnClick(){
		if(GlobalData.isTVMode){
			TVCtrl_Game.instance.SetCurBtn(infoBtn);
		}
		
		addFriendBtn.gameObject.SetActive(false);
		isShowAddBtn = false;
		MonoSingleton<KBEMgr>.Instance.reqFriendAdd(dbid);
		UIHintManager.instance.CreateHint("已发送加好友消息！", new Vector3(0, 0.5f, -5), Space.World);
		PVPEndStat.instance.FreshAddAllFriendBtn();
	}

	#region 显示处理
	/// <summary>
	/// Set true by InitBar for non-friends and cleared once the friend request is sent.
	/// </summary>
	public bool isShowAddBtn;
	#endregion
}
