/*
 * Keeps the player's mail in two static lists, system mail and friend mail, filled from server
 * dictionaries. onMailInfoReq bulk-loads a list of mails without raising events, while
 * onReveiveMailResp adds one newly arrived mail and raises ReceiveMail. onMailReadReq only
 * forwards the mail ID and error code through MailReadReq. Both parsers turn second counts into
 * dates from a local-time epoch, decode text through StringToUniCode, expand the JSON attachment
 * into Award entries and route each mail by source. Init empties both lists.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 邮件系统
/// </summary>
public class MailSystem
{
	public static List<MailData> sysMailList = new List<MailData>();
	public static List<MailData> frdMailList = new List<MailData>();
	/// <summary>
	/// This is the Unix epoch converted to local time; mail times are seconds added to it, so 86400
	/// gives one day after this base.
	/// </summary>
	private static DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));

	//添加事件
	//1.收邮件
	public delegate void OnReceiveMailEvent(MailData mailData);
	public static event OnReceiveMailEvent ReceiveMail;

	//2.邮件去读批准
	public delegate void OnMailReadReqEvent( long mailID, int errorcode);
	public static event OnMailReadReqEvent MailReadReq;


	//触发
	/// <summary> 
	/// 收邮件
	/// </summary> 
	public static void TriggerOnReceiveMail( MailData mailData)
	{
		if(ReceiveMail != null){
			ReceiveMail(mailData);
		}
	}
	
	/// <summary> 
	/// 去读邮件批准
	/// </summary> 
	public static void TriggerOnMailReadReq(long mailID, int errorcode)
	{
		if(MailReadReq != null){
			MailReadReq(mailID, errorcode);
		}
	}

	public static void Init ()
	{
		sysMailList.Clear ();
		frdMailList.Clear ();
	}
	
	//响应收到一封邮件
	public static void onReveiveMailResp( Dictionary<string, object> mailObj)
	{
		MailData mailData = new MailData();
		string attachStr = string.Empty;
		
		mailData.mailSource = (MailSource)Convert.ToInt32(mailObj["reason"]);
		mailData.mailID = Convert.ToInt64(mailObj["id"]);
		mailData.title = StringToUniCode.FromUnicodeString((mailObj["title"]) as string);
		mailData.content = StringToUniCode.FromUnicodeString((mailObj["text"]) as string);
		int tmp = Convert.ToInt32(mailObj["time"]);
		mailData.startTime = dtStart.AddSeconds(tmp);
		tmp = Convert.ToInt32(mailObj["timeout"]);
		mailData.endTime = dtStart.AddSeconds(tmp);
		if (mailObj.ContainsKey("headImg")) {
			mailData.headImg = StringToUniCode.FromUnicodeString((mailObj ["headImg"]) as string);
		}
		// The attachment key must be present; an empty string means the mail carries no awards.
		attachStr = mailObj["attachment"].ToString();
		
		if(attachStr != string.Empty)
		{
			// Each JSON key is an award type number and its value the amount, so {"3":50} gives
			// one Award of type 3 with amount 50.
			Dictionary<string, object> awadDic = Util_zh.JsonToDic(attachStr);
			foreach (string awardTypeStr in awadDic.Keys )
			{
				Award award = new Award();
				award.awardType = (AwardType)(int.Parse(awardTypeStr));
				award.awardNum = Convert.ToInt32(awadDic[awardTypeStr]);
				mailData.awardList.Add (award);
			}
		}
		// Mail whose source is neither sys nor frd goes into neither list but is still announced
		// to ReceiveMail listeners.
		if (mailData.mailSource == MailSource.sys) {
			mailData.senderName = StringToUniCode.FromUnicodeString( (mailObj ["from_name"]) as string);
			sysMailList.Add (mailData);
		} else if (mailData.mailSource == MailSource.frd) {
			string senderName = StringToUniCode.FromUnicodeString( (mailObj ["from_name"]) as string);
			// Friend mail packs the sender as "name,dbid", so "abc,1002" gives senderName abc and
			// dbid 1002; a sender without a comma makes temp[1] throw.
			string[] temp = senderName.Split (new char[]{','});

			mailData.senderName = temp [0];
			mailData.dbid = long.Parse (temp [1]);
			frdMailList.Add (mailData);
		}
		TriggerOnReceiveMail (mailData);
		
	}
	
	
	/// <summary> 
	/// 去读邮件批准
	/// </summary> 
	public static void onMailReadReq(Dictionary<string, object> mail, int errorcode)
	{
		UnityEngine.Debug.Log (string.Format ("onMailReadReq mail :{0}, error : {1} ", mail, errorcode));
		long mailID = Convert.ToInt64(mail["id"]);
		TriggerOnMailReadReq(mailID, errorcode);
	}
	
	/// <summary>
	/// New mails are appended to the existing lists without clearing them; only Init empties the
	/// lists.
	/// </summary>
	public static void onMailInfoReq( List<object> mails)
	{
		string attachStr = string.Empty;
		for (int i = 0; i < mails.Count; i++) {
			Dictionary<string, object> mail = mails[i] as Dictionary<string, object>;
			MailData mailData = new MailData();
			mailData.state = Convert.ToInt32 (mail ["state"]);
			mailData.mailID = Convert.ToInt64(mail["id"]);
			//未到领取时间的过滤掉
			if (mailData.state == 2)
				continue;
		
			// Mails skipped by the state check have been read only for their id and state, and
			// nothing is added for them.
			mailData.mailSource = (MailSource)Convert.ToInt32(mail["reason"]);
			mailData.title = StringToUniCode.FromUnicodeString((mail["title"]) as string);
			mailData.content = StringToUniCode.FromUnicodeString((mail["text"]) as string);
			int tmp = Convert.ToInt32(mail["time"]);
			mailData.startTime = dtStart.AddSeconds(tmp);
			tmp = Convert.ToInt32(mail["timeout"]);
			mailData.endTime = dtStart.AddSeconds(tmp);
			if (mail.ContainsKey("headImg")) {
				mailData.headImg = StringToUniCode.FromUnicodeString((mail ["headImg"]) as string);
			}
			attachStr = mail["attachment"].ToString();
			if(attachStr != string.Empty)
			{
				Dictionary<string, object> awadDic = Util_zh.JsonToDic(attachStr);
				foreach (string awardTypeStr in awadDic.Keys )
				{
					Award award = new Award();
					award.awardType = (AwardType)(int.Parse(awardTypeStr));
					award.awardNum = Convert.ToInt32(awadDic[awardTypeStr]);
					mailData.awardList.Add (award);
				}
			}

			if (mailData.mailSource == MailSource.sys) {
				mailData.senderName = StringToUniCode.FromUnicodeString( (mail ["from_name"]) as string);
				sysMailList.Add (mailData);
			} else if (mailData.mailSource == MailSource.frd) {
				string senderName = StringToUniCode.FromUnicodeString( mail ["from_name"] as string);
				string[] temp = senderName.Split (new char[]{','});

				mailData.senderName = temp [0];
				mailData.dbid = long.Parse (temp [1]);
				frdMailList.Add (mailData);
			}
		}
	}
	
	
	
	
}
