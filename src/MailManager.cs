using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 邮件界面 (UISceneManager.Scenes[EScene.mail]). Panel 0 lists the system mails and panel 1 the
/// friend mails of MailSystem, newest first. A system mail opens in InfoPanelOfSys, whose get
/// button claims its attachments; a friend mail (a friend's gift) is claimed from its bar. A
/// claim is reqMailRead(mailID); the server answers with onMailReadReq (MailSystem.MailReadReq),
/// and error code 0 removes the mail and pays out its awards.
/// </summary>
public class MailManager : SceneModuleMove
{
	/// <summary>
	/// One mail list: its panel, scroll area, the content its bars go into and the bar prefab.
	/// </summary>
	[System.Serializable]
	public class MailPanel
	{
		public GameObject panel;
		public UIScrollableArea_zh scroll;
		public Transform barContent;
		public MailBarBase mailBarPre;

		private List<MailBarBase> mailList = new List<MailBarBase>();
		private List<MailData> mailDataList = new List<MailData>();

		public List<MailBarBase> GetMailList()
		{
			return mailList;
		}

		public List<MailData> GetMailDataList()
		{
			return mailDataList;
		}
	}

	public MailPanel[] MailPanels;
	public tk2dUIItem[] panelBtns;

	//系统邮件详情
	public GameObject InfoPanelOfSys;
	public EasyFontTextMesh sysInfoTitleText;
	public EasyFontTextMesh sysInfoContentText;
	public EasyFontTextMesh sysInfoSenderText;
	public tk2dUIItem sysInfoGetBtn;

	public int curPanelNum = 0;

	/// <summary>
	/// Layout in local units: the first bar sits at barInitPos and each later one barOffset lower;
	/// up to singlePanelLine bars fit without scrolling.
	/// </summary>
	private Vector3 barInitPos = new Vector3(0, 1.2f, 0);
	private Vector3 barOffset = Vector3.down * 0.8f;
	private float initScollLength = 1.01f;
	private float singlePanelLine = 4f;

	private MailData curSysMail;
	/// <summary>
	/// Mails whose claim is on its way to the server, so a second tap does not claim twice.
	/// </summary>
	private List<long> reqMailIDs = new List<long>();

	public static MailManager instance;

	public int SysMailCount
	{
		get { return MailSystem.sysMailList.Count; }
	}

	public int FrdMailCount
	{
		get { return MailSystem.frdMailList.Count; }
	}

	void Awake()
	{
		instance = this;
		InfoPanelOfSys.SetActive(false);
		for (int i = 0; i < MailPanels.Length; i++)
		{
			FreshPanel(i);
		}
		SwitchMailPanel(curPanelNum);

		if (GlobalData.isTVMode)
		{
			StartCoroutine("WaitForCheckTV");
		}
	}

	void OnEnable()
	{
		MailSystem.ReceiveMail += ReceiveMail;
		MailSystem.MailReadReq += MailReadReq;
		for (int i = 0; i < panelBtns.Length; i++)
		{
			panelBtns[i].OnDownUIItem += PanelBtnClick;
		}
		sysInfoGetBtn.OnClick += SysInfoPanelGetBtnClick;
	}

	void OnDisable()
	{
		MailSystem.ReceiveMail -= ReceiveMail;
		MailSystem.MailReadReq -= MailReadReq;
		for (int i = 0; i < panelBtns.Length; i++)
		{
			panelBtns[i].OnDownUIItem -= PanelBtnClick;
		}
		sysInfoGetBtn.OnClick -= SysInfoPanelGetBtnClick;
	}

	/// <summary>
	/// TVCtrl_UI may wake after this screen, so the remote links wait a frame for it.
	/// </summary>
	private IEnumerator WaitForCheckTV()
	{
		yield return 1;
		if (TVCtrl_UI.instance != null)
		{
			for (int i = 0; i < MailPanels.Length; i++)
			{
				HandleBtnLinkForTV(i);
			}
		}
	}

#region panel
	void PanelBtnClick(tk2dUIItem btn)
	{
		for (int i = 0; i < panelBtns.Length; i++)
		{
			if (btn == panelBtns[i])
			{
				UISoundMgr.instance.PlayerBtnSound();
				SwitchMailPanel(i);
				return;
			}
		}
	}

	/// <summary>
	/// 0 system mails, 1 friend mails.
	/// </summary>
	public void SwitchMailPanel(int panelNum)
	{
		curPanelNum = panelNum;
		for (int i = 0; i < MailPanels.Length; i++)
		{
			MailPanels[i].panel.SetActive(i == panelNum);
			if (i == panelNum)
			{
				MailPanels[i].scroll.Value = 0;
			}
		}
	}

	private List<MailData> GetMailSource(int panelNum)
	{
		return panelNum == 0 ? MailSystem.sysMailList : MailSystem.frdMailList;
	}

	/// <summary>
	/// Rebuilds a panel's bars from MailSystem, newest mail on top.
	/// </summary>
	private void FreshPanel(int panelNum)
	{
		MailPanel mailPanel = MailPanels[panelNum];
		List<MailBarBase> bars = mailPanel.GetMailList();
		List<MailData> datas = mailPanel.GetMailDataList();
		for (int i = 0; i < bars.Count; i++)
		{
			bars[i].checkBtn.OnClickUIItem -= MailBarClick;
			Destroy(bars[i].gameObject);
		}
		bars.Clear();
		datas.Clear();

		List<MailData> source = GetMailSource(panelNum);
		for (int i = source.Count - 1; i >= 0; i--)
		{
			datas.Add(source[i]);
		}

		for (int i = 0; i < datas.Count; i++)
		{
			// Bars are made anew rather than pooled: the bar shows its mail in Start, which runs
			// only once per object.
			MailBarBase bar = (MailBarBase)Instantiate(mailPanel.mailBarPre);
			bar.transform.SetParent(mailPanel.barContent);
			bar.transform.localPosition = barInitPos + barOffset * i;
			bar.transform.localScale = Vector3.one;
			bar.name = "MailBar_" + i;
			bar.title = datas[i].title;
			bar.startTime = datas[i].startTime;
			bar.awardList = datas[i].awardList;
			bar.checkBtn.OnClickUIItem += MailBarClick;
			bars.Add(bar);
		}

		// Up to four bars fit; each further one adds a row, e.g. 6 mails give 2 * 0.8 + 1.01.
		if (datas.Count <= singlePanelLine)
		{
			mailPanel.scroll.ContentLength = initScollLength;
		}
		else
		{
			mailPanel.scroll.ContentLength = (datas.Count - singlePanelLine) * -barOffset.y + initScollLength;
		}

		if (GlobalData.isTVMode && TVCtrl_UI.instance != null)
		{
			HandleBtnLinkForTV(panelNum);
		}
	}

	private void HandleBtnLinkForTV(int panelNum)
	{
		SceneBtnArr sceneBtnArr = TVCtrl_UI.instance.scenesArr[(int)SceneMgr.MailBox];
		if (sceneBtnArr.btnArrs == null || sceneBtnArr.btnArrs.Length < MailPanels.Length)
		{
			sceneBtnArr.btnArrs = new List<BtnLink>[MailPanels.Length];
		}
		List<BtnLink> links = new List<BtnLink>();
		sceneBtnArr.btnArrs[panelNum] = links;

		tk2dUIItem tabBtn = sceneBtnArr.btnArr[panelNum].keyBtn;
		List<MailBarBase> bars = MailPanels[panelNum].GetMailList();
		for (int i = 0; i < bars.Count; i++)
		{
			BtnLink link = new BtnLink();
			link.keyBtn = bars[i].checkBtn;
			link.leftBtn = tabBtn;
			if (i > 0)
			{
				link.upBtn = bars[i - 1].checkBtn;
				links[i - 1].downBtn = link.keyBtn;
			}
			links.Add(link);
		}
		// The tab leads right into its first mail; an empty list leads nowhere.
		sceneBtnArr.btnArr[panelNum].rightBtn = bars.Count > 0 ? bars[0].checkBtn : null;
	}

	public void moveToValue(int index)
	{
		StopCoroutine("movetovalue");
		StartCoroutine("movetovalue", index);
	}

	/// <summary>
	/// Scrolls in six frames to index / (count - 1); with four mails or fewer the list does not
	/// scroll.
	/// </summary>
	private IEnumerator movetovalue(int index)
	{
		UIScrollableArea_zh scroll = MailPanels[curPanelNum].scroll;
		int count = MailPanels[curPanelNum].GetMailList().Count;
		if (count > singlePanelLine)
		{
			float cur = scroll.Value;
			float tar = 1f / (count - 1f) * index;
			float offset = tar - cur;
			int length = 6;
			for (int i = 0; i < length; i++)
			{
				scroll.Value = cur + offset * i / (length - 1);
				yield return 1;
			}
		}
	}
#endregion

#region mail
	void MailBarClick(tk2dUIItem btn)
	{
		for (int panelNum = 0; panelNum < MailPanels.Length; panelNum++)
		{
			List<MailBarBase> bars = MailPanels[panelNum].GetMailList();
			for (int i = 0; i < bars.Count; i++)
			{
				if (bars[i].checkBtn == btn)
				{
					UISoundMgr.instance.PlayerBtnSound();
					MailData mailData = MailPanels[panelNum].GetMailDataList()[i];
					if (mailData.mailSource == MailSource.sys)
					{
						OpenSysInfoPanel(mailData);
					}
					else
					{
						ReqReadMail(mailData);
					}
					return;
				}
			}
		}
	}

	private void OpenSysInfoPanel(MailData mailData)
	{
		curSysMail = mailData;
		sysInfoTitleText.text = mailData.title;
		sysInfoContentText.text = mailData.content;
		sysInfoSenderText.text = mailData.senderName;
		InfoPanelOfSys.SetActive(true);

		if (GlobalData.isTVMode && TVCtrl_UI.instance != null)
		{
			TVCtrl_UI.instance.SetCurBtn(sysInfoGetBtn);
		}
	}

	/// <summary>
	/// Get button of the system mail panel: claims the shown mail and closes the panel. Leaving
	/// the mail screen with the panel open does the same (UISceneManager).
	/// </summary>
	public void SysInfoPanelGetBtnClick()
	{
		InfoPanelOfSys.SetActive(false);
		if (curSysMail != null)
		{
			ReqReadMail(curSysMail);
			curSysMail = null;
		}

		if (GlobalData.isTVMode && TVCtrl_UI.instance != null)
		{
			TVCtrl_UI.instance.SetCurBtn(TVCtrl_UI.instance.scenesArr[(int)SceneMgr.MailBox].btnArr[curPanelNum].keyBtn);
		}
	}

	private void ReqReadMail(MailData mailData)
	{
		if (reqMailIDs.Contains(mailData.mailID))
		{
			return;
		}
		reqMailIDs.Add(mailData.mailID);
		KBEMgr.Instance.reqMailRead(mailData.mailID);
	}

	/// <summary>
	/// Server answer to reqMailRead. Error code 0: the mail leaves its list and its awards are
	/// shown and added (coins and diamonds to the account). Any other code leaves the mail.
	/// </summary>
	private void MailReadReq(long mailID, int errorcode)
	{
		reqMailIDs.Remove(mailID);
		if (errorcode != 0)
		{
			UIHintManager.instance.CreateHint("领取失败！");
			return;
		}

		for (int panelNum = 0; panelNum < MailPanels.Length; panelNum++)
		{
			List<MailData> source = GetMailSource(panelNum);
			for (int i = 0; i < source.Count; i++)
			{
				if (source[i].mailID == mailID)
				{
					MailData mailData = source[i];
					source.RemoveAt(i);
					if (mailData == curSysMail)
					{
						curSysMail = null;
						InfoPanelOfSys.SetActive(false);
					}
					FreshPanel(panelNum);
					if (mailData.awardList.Count > 0)
					{
						GetAwardManager.instance.ShowAward(mailData.awardList, true);
					}
					return;
				}
			}
		}
	}

	/// <summary>
	/// A mail pushed by the server while the game runs; MailSystem has already listed it.
	/// </summary>
	private void ReceiveMail(MailData mailData)
	{
		int panelNum = mailData.mailSource == MailSource.sys ? 0 : 1;
		if (panelNum < MailPanels.Length)
		{
			FreshPanel(panelNum);
		}
	}
#endregion
}
