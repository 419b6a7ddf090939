/*
 * Shows two independent streams of scrolling message bars, each with its own prefab, content list
 * and fading background. Messages reach an enabled instance through static events, which OnEnable
 * subscribes to. Messages left in the static pending lists are replayed in Start. Each message
 * spawns a bar placed relative to the previous bar. The background fades in on the first bar and
 * fades out and hides when RecycleBar empties that stream's list.
 */
using UnityEngine;
using System.Collections.Generic;

public class RollingMgr : MonoBehaviour 
{
#region
	public RollingBar rollingBarPre;
	private RollingBar rollingBarTmp;
	public RollingBar2 rollingBar2Pre;
	private RollingBar2 rollingBar2Tmp;
	public delegate void OnRollingMsgEvent(string msg);
	public delegate void OnRolling2MsgEvent(string msg);
	public static event OnRollingMsgEvent RollingMsg;
	public static event OnRolling2MsgEvent Rolling2Msg;
	/// <summary>
	/// Static, so messages can wait here before an instance exists; GetStr and RecycleBar remove
	/// entries, and Init clears both lists.
	/// </summary>
	public static List<string> msgList = new List<string>();
	public static List<string> msg2List = new List<string>();
	public static float initX = 6.0f;
	public static float initX2 = 3.6f;
	/// <summary>
	/// Captured once when the static fields are initialised, so repeated Awake calls do not stack
	/// the offset: 6.0 plus an offset of 0.5 stays 6.5.
	/// </summary>
	private static readonly float baseInitX = initX;
	public static void TriggerOnRollingMsg(string msg)//string parameter
	{
		if (RollingMgr.RollingMsg != null) 
		{
			RollingMgr.RollingMsg(msg);
		}
	}
	public static void TriggerOnRolling2Msg(string msg)//string parameter
	{
		if (RollingMgr.Rolling2Msg != null) 
		{
			RollingMgr.Rolling2Msg(msg);
		}
	}



	private bool isShow = false;
	private bool isShow2 = false;
	public Transform barContent;
	public Transform bar2Content;
	public tk2dSlicedSprite barBg;
	public tk2dSprite bar2Bg;
	public static RollingMgr instance;
	private List<RollingBar> rollingBarList = new List<RollingBar>();
	private List<RollingBar2> rollingBar2List = new List<RollingBar2>();
	void Awake()
	{
		instance = this;
		ScreenAdaptation();
		
		rollingBarPre.CreatePool();
		rollingBar2Pre.CreatePool();
	}
	
	void ScreenAdaptation()
	{
		initX = baseInitX + UISceneManager.screenOffsetScale;
	}
	
	void OnEnable() //subscribe event
	{
		// Events raised while no instance is enabled reach no handler, and the Trigger methods
		// then do nothing.
		RollingMgr.RollingMsg += GetStr;
		RollingMgr.Rolling2Msg += GetStr2;  
	}
	
	void OnDisable() //unsubscribe event
	{
		RollingMgr.RollingMsg -= GetStr;
		RollingMgr.Rolling2Msg -= GetStr2;   
	}
	void Start()
	{
		if(msgList.Count != 0)
		{
			// Copied to an array because GetStr removes each message from msgList while this loop
			// runs.
			string[] pending = msgList.ToArray();
			for(int n=0;n<pending.Length;n++)
			{
				GetStr(pending[n]);
			}
		}
		if(msg2List.Count != 0)
		{
			string[] pending2 = msg2List.ToArray();
			for(int n=0;n<pending2.Length;n++)
			{
				GetStr2(pending2[n]);
			}
		}
	}
	public static void Init()
	{
		msgList.Clear();
		msg2List.Clear();
	}
	void GetStr(string msg)
	{
		rollingBarTmp = rollingBarPre.Spawn();
		rollingBarTmp.SetStr(msg);
		
		if(rollingBarList.Count > 0)
		{
			// Each new bar is placed from the last bar in the list, or from null when it is the
			// first.
			rollingBarTmp.SetLocalPos(rollingBarList[rollingBarList.Count-1]);
		}
		else
		{
			rollingBarTmp.SetLocalPos(null);
		}
		
		rollingBarList.Add(rollingBarTmp);
		
		StartShow();
		if(msgList.Contains(msg))
		{
			msgList.Remove(msg);
		}
	}
		
	void GetStr2(string msg)
	{
		rollingBar2Tmp = rollingBar2Pre.Spawn();
		rollingBar2Tmp.SetStr(msg);

		if(rollingBar2List.Count > 0)
		{
			rollingBar2Tmp.SetLocalPos(rollingBar2List[rollingBar2List.Count-1]);
		}
		else
		{
			rollingBar2Tmp.SetLocalPos(null);
		}
		
		rollingBar2List.Add(rollingBar2Tmp);
		
		StartShow2();
		if(msg2List.Contains(msg))
		{
			msg2List.Remove(msg);
		}
	}
		
	void StartShow()
	{
		if (!isShow) 
		{
			isShow = true;
			barBg.gameObject.SetActive(true);
			// Fades from the current alpha to 0.7 over 0.3 seconds, but only on the first bar
			// while hidden.
			barBg.gameObject.AlphaTo(barBg.color.a, 0.7f, 0.3f);
		}
	}
	
	void StartShow2()
	{
		if (!isShow2) 
		{
			isShow2 = true;
			bar2Bg.gameObject.SetActive(true);
			bar2Bg.gameObject.AlphaTo(bar2Bg.color.a, 1.0f, 0.3f);
		}
	}
	
	void EndShow()
	{
		if (isShow) 
		{
			isShow = false;
			// isShow drops at once; completeHide deactivates the background after the 0.3-second
			// fade to zero.
			barBg.gameObject.AlphaTo(barBg.color.a, 0.0f, 0.3f, completeHide);
		}
	}
	
	void EndShow2()
	{
		if (isShow2) 
		{
			isShow2 = false;
			bar2Bg.gameObject.AlphaTo(bar2Bg.color.a, 0.0f, 0.3f, completeHide2);
		}
	}
	void completeHide()
	{
		barBg.gameObject.SetActive(false);
	}
	
	void completeHide2()
	{
		bar2Bg.gameObject.SetActive(false);
	}
	
	public void RecycleBar(RollingBar recyclebar)
	{
		for(int n=0;n<rollingBarList.Count;n++)
		{
			if(recyclebar == rollingBarList[n])
			{
				RollingBar tmp = recyclebar;
				rollingBarList.RemoveAt(n);
				Destroy(tmp.gameObject);
                // Destroy takes effect at the end of the frame, so GetStr still reads the bar;
                // Remove drops only the first matching string when duplicates exist.
                if (msgList.Contains(recyclebar.GetStr())) 
				{
                    msgList.Remove(recyclebar.GetStr());
				}
				if(rollingBarList.Count == 0)
				{
					EndShow();
				}
				break;
			}
		}
	}
		
	public void RecycleBar2(RollingBar2 recyclebar2)
	{
		for(int n=0;n<rollingBar2List.Count;n++)
		{
			if(recyclebar2 == rollingBar2List[n])
			{
				RollingBar2 tmp = recyclebar2;
				rollingBar2List.RemoveAt(n);
				Destroy(tmp.gameObject);
                if (msg2List.Contains(recyclebar2.GetStr())) 
				{
                    msg2List.Remove(recyclebar2.GetStr());
				}
				if(rollingBar2List.Count == 0)
				{
					EndShow2();
				}
				break;
			}
		}
	}
#endregion

}
