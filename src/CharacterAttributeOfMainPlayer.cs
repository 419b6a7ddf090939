using UnityEngine;
using System.Collections;

/// <summary>
/// 主角比赛数据: the local racer and what it does in the match — place, stars, kills, deaths, skill
/// and pet use, time — fed to the task display while racing and to the results screen at the end.
/// Also the kill event the kill feed and the camera listen to. Sits beside GameEnterInitialize,
/// which sets mainPlayer.
/// </summary>
public class CharacterAttributeOfMainPlayer : MonoBehaviour
{
    public delegate void KillEventHandler(Transform killer, Transform dead);
    /// <summary>
    /// 击杀事件: a racer brought another one down (killer is never null or the victim itself).
    /// </summary>
    public static event KillEventHandler KillEvent;

    public static CharacterAttributeOfMainPlayer instance;

    public Transform mainPlayer;        //主角
    public int rank;                    //名次
    public int starGet;                 //获得星星总数（含击杀奖励）
    public int getStar;                 //吃到的星星数
    public int starMountNeed = 42;      //召唤坐骑所需星星
    public bool mRunFinish;             //已跑过终点（PVP等服务器结算）

    private int killNum;
    private int deathNum;
    private int skillCount;
    private int mountCount;
    private float startTime;
    private float spendTime;
    private bool isRacing;
    private bool isEnd;
    private int lastStar;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        rank = 0;
        starGet = 0;
        getStar = 0;
        lastStar = 0;
        mRunFinish = false;
        if (GameManager.intance != null)
        {
            GameManager.intance.StartRun += StartRun;
            GameManager.intance.EndRun += EndRun;
        }
    }

    void OnDestroy()
    {
        if (GameManager.intance != null)
        {
            GameManager.intance.StartRun -= StartRun;
            GameManager.intance.EndRun -= EndRun;
        }
    }

    void StartRun()
    {
        startTime = Time.time;
        spendTime = 0;
        isRacing = true;
    }

    void Update()
    {
        if (!isRacing)
        {
            return;
        }
        if (!mRunFinish)
        {
            spendTime = Time.time - startTime;
        }
        if (IsTaskShow())
        {
            TaskShowManager.instance.gameTime = spendTime;
            if (getStar != lastStar)
            {
                lastStar = getStar;
                TaskShowManager.instance.getStarNum = getStar;
            }
        }
    }

    /// <summary>
    /// 比赛用时: seconds from the start to the finish line (or to now while still running).
    /// </summary>
    public float GetSpendTime()
    {
        if (isRacing && !mRunFinish)
        {
            spendTime = Time.time - startTime;
        }
        return spendTime;
    }

    /// <summary>
    /// 比赛结束: the clock stops and the results screen gets the match once.
    /// </summary>
    void EndRun()
    {
        if (isEnd)
        {
            return;
        }
        isEnd = true;
        GetSpendTime();
        isRacing = false;
        Debuger.Log("MainPlayer end: rank " + rank + " star " + getStar + " kill " + killNum + " death " + deathNum + " time " + spendTime);
        if (StatResultManager.instance != null)
        {
            StatResultManager.instance.SetResult(rank, getStar, killNum, deathNum, spendTime, skillCount, mountCount);
        }
    }

    /// <summary>
    /// 死亡记录: every death calls this with its releaser (null for falls and traps). A kill by the
    /// local racer counts for it, and any kill by a racer is announced.
    /// </summary>
    public void ReceiveKillEventData(Transform releaser, Transform dead, SkillName skillName)
    {
        if (releaser == null || releaser == dead)
        {
            return;
        }
        if (releaser == mainPlayer)
        {
            killNum++;
            if (IsTaskShow())
            {
                TaskShowManager.instance.killNum = killNum;
            }
        }
        Debuger.Log("Kill " + releaser.name + " -> " + (dead != null ? dead.name : "null") + " by " + skillName);
        if (KillEvent != null)
        {
            KillEvent(releaser, dead);
        }
    }

    /// <summary>
    /// A hit that stops a racer without killing it is announced like a kill but counts nothing.
    /// </summary>
    public void TriggerNonKillEvent(Transform releaser, Transform target)
    {
        if (releaser == null || releaser == target)
        {
            return;
        }
        if (KillEvent != null)
        {
            KillEvent(releaser, target);
        }
    }

    /// <summary>
    /// 主角死亡: counts the local racer's deaths; the stop at the finish line is not one.
    /// </summary>
    public void MainDeathEvent()
    {
        Character character = mainPlayer != null ? mainPlayer.GetComponent<Character>() : null;
        if (character != null && character.isEndRace)
        {
            return;
        }
        deathNum++;
        if (IsTaskShow())
        {
            TaskShowManager.instance.deathNum = deathNum;
        }
    }

    /// <summary>
    /// The level's task goals are only kept in practice; other modes have no goals to feed.
    /// </summary>
    private bool IsTaskShow()
    {
        return TaskShowManager.instance != null && GlobalData.gameModeType == GameModeType.Practice;
    }

    /// <summary>
    /// 道具使用: type 0 is a skill released, type 1 the pet called; id is the skill slot.
    /// </summary>
    public void GamePropEvent(int type, int id)
    {
        if (type == 0)
        {
            skillCount++;
            if (IsTaskShow())
            {
                TaskShowManager.instance.skillNum = skillCount;
            }
        }
        else if (type == 1)
        {
            mountCount++;
            if (IsTaskShow())
            {
                TaskShowManager.instance.mountNum = mountCount;
            }
        }
    }
}
