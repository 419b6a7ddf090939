/*
 * Drives the end-of-race flow. SetResult logs the result to a file and updates task progress. For
 * PVP it also reports kills and deaths and starts a 15-second fallback that quits if the PVP
 * statistics panel never appears. When results arrive, TriggerOnPVPStateResult fires a static
 * event. The enabled instance handles that event by stopping the countdown and, one second later,
 * handing the finished players to PVPEndStat.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Text;
using System.Collections.Generic;

public class StatResultManager : MonoBehaviour {
    public delegate void OnPVPStateResultEvent();
    public static event OnPVPStateResultEvent PVPStateResult;

    /// <summary>
    /// Calls every subscriber; if no enabled instance is subscribed, it does nothing.
    /// </summary>
    public static void TriggerOnPVPStateResult()
    {
        if (PVPStateResult != null)
        {
            PVPStateResult();
        }
    }


    /// <summary>
    /// Set in Awake; the last instance to wake wins.
    /// </summary>
    public static StatResultManager instance;

    public CountDownEffect countDownPre;
    public Transform progress;

    private void Awake()
    {
        instance = this;

        ScreenAdaptation();
        // The pool must exist before Countdown spawns digits from it.
        countDownPre.CreatePool();
    }

    void ScreenAdaptation()
    {
        float screenOffsetScale = UISceneManager.screenOffsetScale;
        // For s >= 0 the scale grows from 0.94 to 1.0 at s = 1; negative s shrinks it twice as
        // fast, e.g. s = -0.5 gives 0.88.
        if (screenOffsetScale >= 0)
        {
            transform.localScale = Vector3.one * (0.94f + 0.06f * screenOffsetScale);
        }
        else if(screenOffsetScale < 0)
        {
            screenOffsetScale = -screenOffsetScale;
            transform.localScale = Vector3.one * (0.94f - 0.12f * screenOffsetScale);
        }
    }

    void OnEnable()
    {

        PVPStateResult += SetPVPResult;
    }

    void OnDisable()
    {

        PVPStateResult -= SetPVPResult;
    }

    void SetPVPResult()
    {
		
		// Unity stops a coroutine by name only if it was started by name, which is why
		// ShowCountDown uses the string form; this ends any running countdown before the results
		// are shown.
		StopCoroutine("Countdown");
        StartCoroutine("waitForStat");
    }
	
	IEnumerator waitForStat(){
		yield return new WaitForSeconds(1.0f);
		PVPEndStat.instance.StatResult(MonoSingleton<KBEMgr>.Instance.PVPSystem.mFinishPlayers);	
	}

    /// <summary>
    /// 显示结果
    /// </summary>
    /// <param name="rank">排名</param>
    /// <param name="starNumber">星星数量</param>
    /// <param name="killNum">击杀数</param>
    /// <param name="deathNum">死亡数</param>
    /// <param name="time">时间</param>
    public void SetResult(int rank, int starNumber, int killNum, int deathNum, float time, int skillcount, int mountCount)
    {
        WriteResult(rank, starNumber, killNum, deathNum, time, skillcount, mountCount);

		// Guide runs skip the daily-task role and mount records and the TV end hook.
		if(GlobalData.gameModeType != GameModeType.Guide){
			LoadingSaveData.GetInstance().dailyTaskSaveData.setUseRole_Game(CharacterAttributeOfMainPlayer.instance.mainPlayer.GetComponent<CharacterAttribute>().roleID);
			// Mount use is recorded only for a non-zero mountID.
			if(CharacterControlOfMianPlayer.instance.GetComponent<CharacterAttribute>().mountID != 0){
				LoadingSaveData.GetInstance().dailyTaskSaveData.setUseMount_Game(CharacterAttributeOfMainPlayer.instance.mainPlayer.GetComponent<CharacterAttribute>().mountID);
			}
			if(GlobalData.isTVMode){
				TVCtrl_Game.instance.OnEnd();
			}
		}

        if (GlobalData.gameModeType == GameModeType.Practice)
        {
            LevelEndStat.instance.StatResult(rank, starNumber, killNum, deathNum, time, skillcount, mountCount);

            WriteResult(rank, starNumber, killNum, deathNum, time, skillcount, mountCount);
        }
        else if(GlobalData.gameModeType == GameModeType.PVPNormal || GlobalData.gameModeType == GameModeType.PVPLadder)
        {
			// Timed fallback in case server results never arrive; see WaitForPVPBackToUI.
			StartCoroutine("WaitForPVPBackToUI");//多久没连上服务器暂时回到主界面

            //统计击杀数/死亡数
            MonoSingleton<KBEMgr>.Instance.reqSetKillNum(killNum);
            MonoSingleton<KBEMgr>.Instance.reqSetDeathNum(deathNum);

            //统计pvp击败
            LoadingSaveData.GetInstance().growthTaskSaveData.AddGrowthTaskData(GrowThTaskType.killNumber_PVP, killNum);
            LoadingSaveData.GetInstance().dailyTaskSaveData.gameNumber_PVP += 1;
            LoadingSaveData.GetInstance().dailyTaskSaveData.killNumber_PVP += killNum;
			
			if (GlobalData.gameModeType == GameModeType.PVPLadder) {
				LoadingSaveData.GetInstance().growthTaskSaveData.AddGrowthTaskData(GrowThTaskType.gameNumber_PVPLadder, 1);
			}

            // First place counts once in both the growth and the daily first-place totals.
            if (rank == 1)
            {
                LoadingSaveData.GetInstance().growthTaskSaveData.AddGrowthTaskData(GrowThTaskType.getFirst_PVP, 1);
                LoadingSaveData.GetInstance().dailyTaskSaveData.getFirst_PVP += 1;
            }
        }
    }
	/// <summary>
	/// Checks isShow once, at 15 s; if the panel has opened, nothing happens, otherwise a hint
	/// shows and the scene quits 2 s later.
	/// </summary>
	IEnumerator WaitForPVPBackToUI(){
		yield return new WaitForSeconds(15.0f);//多久没连上服务器暂时回到主界面
		if(!PVPEndStat.instance.isShow){
			UIHintManager.instance.CreateHint("网络不稳定，获取数据失败！");
			yield return new WaitForSeconds(2.0f);
			CameraMove_zh.Instance.Quit();	
		}
	}

    public void ShowCountDown()
    {
        StartCoroutine("Countdown");
    }
	
	//显示倒计时
	IEnumerator Countdown()
	{
        CountDownEffect temp = null;
		// Spawns one pooled digit per second, counting 9 down to 0, each parented here at a fixed
		// height, so the loop takes ten seconds.
		for(int i = 0; i < 10; ++i)
		{
			temp = countDownPre.Spawn();
            temp.transform.SetParent(transform);
            temp.transform.localPosition = new Vector3(0, 2.24f, 0);

			temp.NumValue = 9 - i;

			yield return new WaitForSeconds(1.0f);
		}

        // In PVP the whole sequence lasts 15 s before quitting, unless SetPVPResult has stopped it
        // or the stat panel is showing.
        if(GlobalData.gameModeType == GameModeType.PVPNormal || GlobalData.gameModeType == GameModeType.PVPLadder)
        {
            yield return new WaitForSeconds(5.0f);
            //退出战斗模式
            if (!PVPEndStat.instance.isShow)//pvp统计界面出来后就不自动退出去
            {
                CameraMove_zh.Instance.Quit();
            }

		}
	}

    /// <summary>
    /// 写入到文件中查看
    /// </summary>
    /// <param name="rank"></param>
    /// <param name="starNumber"></param>
    /// <param name="killNum"></param>
    /// <param name="deathNum"></param>
    /// <param name="time"></param>
    private void WriteResult(int rank, int starNumber, int killNum, int deathNum, float time, int skillcount, int mountCount)
	{
        // Appends to a single file in persistentDataPath, so results build up across runs.
        string fileName = Application.persistentDataPath + "/" + "LDKP_Result" + ".txt";

        List<string> strLists = new List<string>();
        string tempStr = null;

        tempStr = "记录时间：" + System.DateTime.Now;
        strLists.Add(tempStr);

        if (GlobalData.gameModeType == GameModeType.Practice)
            tempStr = "比赛模式：关卡模式";
        else if (GlobalData.gameModeType == GameModeType.PVPNormal)
            tempStr = "比赛模式：常规模式";
		else if (GlobalData.gameModeType == GameModeType.PVPLadder)
		    tempStr = "比赛模式：天梯模式";
        strLists.Add(tempStr);

        tempStr = "名次：第 " + rank + " 名";
        strLists.Add(tempStr);

        tempStr = "星星数量：" + starNumber;
        strLists.Add(tempStr);

        tempStr = "击杀数量：" + killNum;
        strLists.Add(tempStr);

        tempStr = "死亡次数：" + deathNum;
        strLists.Add(tempStr);

        tempStr = "完成时间：" + time.ToString("F2");
        strLists.Add(tempStr);

        string[] strs = strLists.ToArray();

        // A blank line separates each record; each following line reopens the file in append mode
        // with UTF-8.
        using (StreamWriter sw = new StreamWriter(fileName, true, Encoding.UTF8))
        {
            sw.WriteLine(string.Empty);
        }

        foreach (string tempS in strs)
        {
            using (StreamWriter sw = new StreamWriter(fileName, true, Encoding.UTF8))
            {
                sw.WriteLine(tempS);
            }
        }
	}
}
