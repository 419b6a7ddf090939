/*
 * Drives the daily-task panel. It builds one bar per daily task from DailyActiveManager and the
 * saved progress, and keeps a count of finished bars. That count fills a progress clip and unlocks
 * a gift box when it reaches totalActivity. Once a second it shows the hours left until 23:59:59.
 * DailyActiveManager.DailyEvent calls FreshData to update bars still in progress. Claiming a bar
 * writes -1 into both the bar and the save data. Claiming the gift writes -1 into the count and
 * its save slot, so the claimed state survives the next InitTaskBar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 每日任务控制器。
/// </summary>
public class TaskDailyMgr : TaskManagerBase
{
    public tk2dClippedSprite completeProgressClip;

    public EasyFontTextMesh completeProgressText;

    public tk2dUIItem giftBoxBtn;

    /// <summary>
    /// Count of finished daily bars, or -1 once the gift box is claimed; read and written only
    /// through completeTask.
    /// </summary>
    private int _completeTask;

    /// <summary>
    /// IDs returned by DailyActiveManager.InitDailyTaskID; entry i pairs with bar i and selects the
    /// key inside save slot dailyTaskData[i].
    /// </summary>
    private List<int> dailyTaskID;

    public static TaskDailyMgr instance;

    private DateTime targetTime;

    /// <summary>
    /// 当前时间
    /// </summary>
    private DateTime nowTime; 
    
    /// <summary>
    /// 两个时间的差值
    /// </summary>
    private TimeSpan timeSpan;
    
    /// <summary>
    /// 刷新时间text
    /// </summary>
    public TextMesh restTimeText;

    /// <summary>
    /// 每日任务总数
    /// </summary>
    private int totalActivity = 5;

    /// <summary>
    /// The setter ignores every write once the stored count is negative, and ignores a non-negative
    /// value lower than the current count, so the count only grows until the gift is claimed. Each
    /// accepted non-negative value is mirrored into the save data, the text and the clip. A
    /// negative value marks the gift as claimed, shows a full bar and disables the button.
    /// </summary>
    private int completeTask
    {
        get
        {
            return _completeTask;
        }
        set
        {
            if (_completeTask >= 0)
            {
                if (value >= 0)
                {
                    if (value >= _completeTask)
                    {
                        _completeTask = value;
                        LoadingSaveData.GetInstance().dailyTaskSaveData.completeTaskNumber = _completeTask;
                        this.completeProgressText.text = string.Concat(new object[]
					{
						_completeTask,
						"/",
						totalActivity
					});
                        // The unit-wide clip rectangle is shifted left by the unfinished fraction:
                        // with 3 of 5 done, x is 0.6 - 1 = -0.4, leaving the span up to 0.6 inside
                        // the 0–1 range.
                        this.completeProgressClip.ClipRect = new Rect((float)_completeTask / (float)this.totalActivity - 1f, 0f, 1f, 1f);
                        // Reaching the total enables the gift box and switches its sprite; only a
                        // negative count disables it again.
                        if (_completeTask >= this.totalActivity)
                        {
                            this.giftBoxBtn.enabled = true;
                            this.giftBoxBtn.GetComponent<tk2dSprite>().SetSprite("btnText_1");
                        }
                    }
                }
                else
                {
                    _completeTask = value;
                    LoadingSaveData.GetInstance().dailyTaskSaveData.completeTaskNumber = _completeTask;
                    this.completeProgressText.text = string.Concat(new object[]
					{
						totalActivity,
						"/",
						totalActivity
					});
                    this.completeProgressClip.ClipRect = new Rect(0f, 0f, 1f, 1f);
                    this.giftBoxBtn.enabled = false;
                    this.giftBoxBtn.GetComponent<tk2dSprite>().SetSprite("btnText_2");
                }
            }
        }
    }

    /// <summary>
    /// The current time comes from the network clock, while the deadline's date comes from the
    /// local clock. With a server time of 20:30:00 the span is about 3.49 hours, shown with one
    /// decimal as 3.5.
    /// </summary>
    void CountRestTime()
    {
        nowTime = Util_zh.GetTimer(KBEMgr.Instance.NetTime);
        targetTime = DateTime.Parse(DateTime.Now.ToShortDateString() + " 23:59:59");

        timeSpan = targetTime - nowTime;
        restTimeText.text = string.Format("剩余 <color=#f2bc00>{0}</color> 小时", timeSpan.TotalHours.ToString("0.0"));
    }
    private void Awake()
    {
        TaskDailyMgr.instance = this;
        this.InitPos = new Vector3(0f, 1.12f, 0f);
        this.singlePageLine = 3.35f;
        // _completeTask is still 0 here, so the text reads 0/5 and the clip x is -1 (an empty bar)
        // until InitTaskBar loads the saved count.
        this.completeProgressText.text = completeTask + "/" + totalActivity;
        this.completeProgressClip.ClipRect = new Rect((float)_completeTask / (float)totalActivity - 1f, 0f, 1f, 1f);

        // Refreshes the countdown immediately and then once a second.
        InvokeRepeating("CountRestTime", 0, 1f);
    }

    private void OnEnable()
    {
        // Subscribed on enable and removed on disable, so a disabled panel stops receiving
        // refreshes and gift clicks.
        DailyActiveManager.DailyEvent += new DailyActiveManager.DateFresh(this.FreshData);
        this.giftBoxBtn.OnClick += new Action(this.GiftBoxBtnClick);
    }

    private void OnDisable()
    {
        DailyActiveManager.DailyEvent -= new DailyActiveManager.DateFresh(this.FreshData);
        this.giftBoxBtn.OnClick -= new Action(this.GiftBoxBtnClick);
    }

    /// <summary>
    /// Stopping by name first leaves at most one scroll animation running.
    /// </summary>
    public void moveToValue(int index)
    {
        this.StopCoroutine("movetovalue");
        this.StartCoroutine("movetovalue", index);
    }

    IEnumerator movetovalue(int index)
    {
        float cur = scroll.Value;
        // The target is the normalised scroll position of row index: index 2 of 5 bars gives 0.5.
        // The offset is covered over six frames, i from 0 to 5, so the last frame lands exactly on
        // the target.
        float tar = (1 / (taskBarList.Count - 1f)) * index;
        float offset = tar - cur;
        int length = 6;
        for (int i = 0; i < length; i++)
        {
            scroll.Value = cur + offset * i / (length - 1);
            yield return 1;
        }


    }

    public override void InitTaskBar()
    {
        this.dailyTaskID = DailyActiveManager.instance.InitDailyTaskID();
        TaskBar taskBar = null;
        // The last ID gets no bar; the loop below and FreshData both use this reduced count.
        this.taskBarTotalNum = this.dailyTaskID.Count - 1;
        int num = 0;
        // The saved count is loaded first. A stored -1 puts the setter into its claimed state,
        // which then rejects the recount assigned after the loop. A stored non-negative count is
        // replaced only if the recount is not lower.
        completeTask = LoadingSaveData.GetInstance().dailyTaskSaveData.dailyTaskData[5][0];
        for (int i = 0; i < this.taskBarTotalNum; i++)
        {
            TaskDailyData taskDailyData = DailyActiveManager.instance.InitDailyTask(i, this.dailyTaskID[i]);
            taskBar = ObjectPoolExtensions.Spawn<TaskBar>(this.taskPre, base.transform.position + Vector3.forward);
            taskBar.transform.SetParent(this.Content);
            taskBar.transform.localScale = Vector3.one;
            taskBar.taskTypeIndex = i;
            taskBar.taskType = this.taskType;
            taskBar.dailyTaskID = this.dailyTaskID[i];
            taskBar.taskGoalType = taskDailyData.taskGoalType;
            taskBar.TaskNameStr = taskDailyData.taskIntro;
            taskBar.goal = taskDailyData.taskTarget;
            taskBar.completeValue = LoadingSaveData.GetInstance().dailyTaskSaveData.dailyTaskData[i][this.dailyTaskID[i]];
            taskBar.awardList = taskDailyData.awardList;
            // A bar counts as finished when its progress reaches the goal, or when it is -1, the
            // value written after its reward is claimed.
            if (taskBar.completeValue >= taskBar.goal || taskBar.completeValue < 0f)
            {
                num++;
            }
            this.taskBarList.Add(taskBar);
            // In TV mode each bar gets one navigation entry, appended in bar order; HandleBtnForTV
            // later fills them starting at entry 3.
            if (GlobalData.isTVMode)
            {
                BtnLink btnLink = new BtnLink();
                TVCtrl_UI.instance.scenesArr[2].btnArr.Add(btnLink);
            }
        }
        this.completeTask = num;
        this.InitScroll();
    }

    private void FreshData(int type)
    {
        // Types outside the bar range are ignored.
        if (type < this.taskBarTotalNum)
        {
            for (int i = 0; i < this.taskBarTotalNum; i++)
            {
                // Only bars still in progress are reloaded, so a bar that already reached its goal
                // or was claimed is never counted twice.
                if (this.taskBarList[i].taskTypeIndex == type && this.taskBarList[i].completeValue >= 0f && this.taskBarList[i].completeValue < this.taskBarList[i].goal)
                {
                    TaskDailyData taskDailyData = DailyActiveManager.instance.InitDailyTask(type, this.dailyTaskID[type]);
                    this.taskBarList[i].TaskNameStr = taskDailyData.taskIntro;
                    this.taskBarList[i].goal = taskDailyData.taskTarget;
                    this.taskBarList[i].completeValue = DailyActiveManager.instance.ThisTaskSchedule(type, this.dailyTaskID[type]);
                    if (this.taskBarList[i].completeValue >= this.taskBarList[i].goal)
                    {
                        this.completeTask++;
                    }
                }
            }
            this.ListSort();
        }
    }

    public override void TaskBarBtnClick(int TaskTypeIndex)
    {
        for (int i = 0; i < this.taskBarList.Count; i++)
        {
            if (this.taskBarList[i].taskTypeIndex == TaskTypeIndex)
            {
                // -1 marks the reward as claimed in both the bar and the saved slot, and
                // InitTaskBar and FreshData then treat the bar as finished.
                this.taskBarList[i].completeValue = -1f;
                GetAwardManager.instance.ShowAward(this.taskBarList[i].awardList, true, TaskSceneManager.instance.TaskHeadBtns[0]);
                LoadingSaveData.GetInstance().dailyTaskSaveData.dailyTaskData[TaskTypeIndex][this.dailyTaskID[TaskTypeIndex]] = -1;
                LoadingSaveData.GetInstance().dailyTaskSaveData.UploadData();
                this.ShowTaskBar();
                if (GlobalData.isTVMode)
                {
                    // Scrolls back to the top of the re-sorted list.
                    this.moveToValue(0);
                }
                return;
            }
        }
    }

    public void GiftBoxBtnClick()
    {
        // The gift is 20 diamonds, the same amount shown in the award popup below.
        AccountInformation.Instance.Diamond += 20;
        // A negative count disables the gift box and locks the count; save slot [5][0] is set to
        // -1 as well, so InitTaskBar restores this state.
        this.completeTask = -1;
        LoadingSaveData.GetInstance().dailyTaskSaveData.dailyTaskData[5][0] = -1;
        LoadingSaveData.GetInstance().dailyTaskSaveData.UploadData();
        List<TaskAward> list = new List<TaskAward>();
        TaskAward taskAward = new TaskAward();
        taskAward.currency = CurrencyType.Diamonds;
        taskAward.num = 20;
        list.Add(taskAward);
        GetAwardManager.instance.ShowAward(list, false, TaskSceneManager.instance.TaskHeadBtns[0]);
    }
}
