/*
 * Shared base for the task panels. Start calls the virtual InitTaskBar, whose overrides spawn bars
 * into taskBarList and then call InitScroll to size the scroll area and sort. ListSort orders the
 * bars with myComparer_Task and stacks them 0.96 units apart from InitPos. It also rewires TV
 * navigation when GlobalData.isTVMode is set and, from guide step 43, pushes the first in-progress
 * task into the main-screen hint. Derived panels set InitPos and singlePageLine in Awake, which
 * runs before Start, and override TaskBarBtnClick for claims.
 */
using System.Collections.Generic;
using UnityEngine;

public class TaskManagerBase : MonoBehaviour
{
    public TaskBar taskPre;


    public TaskType taskType;


    /// <summary>
    /// Local position of the top bar, set by each derived Awake.
    /// </summary>
    protected Vector3 InitPos;

    private Vector3 tmpPos;


    public Transform Content;

    /// <summary>
    /// Number of bars the panel builds; HandleBtnForTV also reads the daily panel's value to offset
    /// the growth entries.
    /// </summary>
    protected int taskBarTotalNum;


    /// <summary>
    /// Stage list kept by the growth panel between InitTaskBar and claims.
    /// </summary>
    protected List<int> taskSchedule;

    protected List<int> taskID;


    protected List<TaskBar> taskBarList = new List<TaskBar>();

    private myComparer_Task TaskBarComparer = new myComparer_Task();


    public UIScrollableArea_zh scroll;

    /// <summary>
    /// Vertical step between bars; its negated y is also the per-row height used by InitScroll.
    /// </summary>
    private Vector3 barOffset = Vector3.down * 0.96f;

    /// <summary>
    /// Content length used when all bars fit on one page.
    /// </summary>
    private float scrollInitLength = 1.01f;

    /// <summary>
    /// Number of rows visible on one page, possibly fractional.
    /// </summary>
    protected float singlePageLine;

    private void Start()
    {
        this.InitTaskBar();
    }

    public virtual void InitTaskBar()
    {
    }

    public List<TaskBar> GetTaskBarList()
    {
        return this.taskBarList;
    }

    protected void InitScroll()
    {
        // Content grows by one bar height for each bar beyond the visible rows: 8 bars with
        // singlePageLine 3.35 give (8 - 3.35) * 0.96 + 1.01, about 5.47.
        if (this.taskBarTotalNum > this.singlePageLine)
        {
            this.scroll.ContentLength = (float)(this.taskBarTotalNum - this.singlePageLine) * -this.barOffset.y + this.scrollInitLength;
        }
        else
        {
            this.scroll.ContentLength = this.scrollInitLength;
        }
        this.ListSort();
    }

    public void ShowTaskBar()
    {
        this.ListSort();
    }

    protected void ListSort()
    {
        this.taskBarList.Sort(this.TaskBarComparer);
        for (int i = 0; i < this.taskBarList.Count; i++)
        {
            // Bar i is placed i steps below InitPos, so in the daily panel bar 2 sits at y = 1.12
            // - 1.92 = -0.8.
            this.tmpPos = this.InitPos + (float)i * this.barOffset;
            this.taskBarList[i].transform.localPosition = this.tmpPos;
        }
        if (GlobalData.isTVMode)
        {
            this.HandleBtnForTV();
        }


        // The list is already sorted, so the first bar with progressValue in [0, 1) is the
        // highest-ranked unfinished one, and only that bar is written to the hint.
        if (AccountInformation.Instance.guideStep >= 43)
        {
            if (this.taskType == TaskType.Daily)
            {
                for (int i = 0; i < this.taskBarList.Count; i++)
                {
                    if (taskBarList[i].progressValue >= 0 && taskBarList[i].progressValue < 1)
                    {
                        if (!TaskHintInMain.instance.hasTask)
                        {
                            TaskHintInMain.instance.hasTask = true;
                        }
                        TaskHintInMain.instance.SetText(taskBarList[i].TaskNameStr, string.Format("{0}/{1}", taskBarList[i].completeValue, taskBarList[i].goal));
                        break;
                    }
                }
            }
            else if (taskType == TaskType.Growth)
            {
                // The growth panel gives way to the daily panel: if any daily bar is still in
                // progress, it returns without touching the hint.
                List<TaskBar> dailyTaskBarList = TaskSceneManager.instance.TaskObjs[0].taskBarList;
                for (int i = 0; i<dailyTaskBarList.Count; i++)
                {
                    if (dailyTaskBarList[i].progressValue >= 0 && dailyTaskBarList[i].progressValue < 1)
                    {
                        return;
                    }
                }
                for (int i = 0; i < this.taskBarList.Count; i++)
                {
                    if (taskBarList[i].progressValue >= 0 && taskBarList[i].progressValue < 1)
                    {
                        if (!TaskHintInMain.instance.hasTask)
                        {
                            TaskHintInMain.instance.hasTask = true;
                        }
                        TaskHintInMain.instance.SetText(taskBarList[i].TaskNameStr, string.Format("{0}/{1}", taskBarList[i].completeValue, taskBarList[i].goal));
                        break;
                    }
                }
            }
           
        }

    }

    /// <summary>
    /// Fills the scene 2 navigation entries that InitTaskBar appended. Daily buttons start at entry
    /// 3, and growth buttons follow after the daily bar count. Entries are assigned in sorted
    /// order, then each bar is linked up and down to its neighbours.
    /// </summary>
    private void HandleBtnForTV()
    {
        int index = 2;
        if (taskType == TaskType.Daily)
        {

            int preLength = 3;
            for (int i = 0; i < this.taskBarList.Count; i++)
            {
                TVCtrl_UI.instance.scenesArr[index].btnArr[preLength + i].keyBtn = this.taskBarList[i].goFinishBtn;
            }
            for (int i = 0; i < this.taskBarList.Count; i++)
            {
                if (Util_zh.CheckValue(i - 1, 0, this.taskBarList.Count))
                {
                    TVCtrl_UI.instance.scenesArr[index].btnArr[preLength+i].upBtn = TVCtrl_UI.instance.scenesArr[index].btnArr[preLength + i - 1].keyBtn;
                }
                else
                {
                    // The top bar links up to its panel's head button, and the head entry links
                    // down to that bar only while its panel is shown.
                    TVCtrl_UI.instance.scenesArr[index].btnArr[preLength + i].upBtn = TaskSceneManager.instance.TaskHeadBtns[0];
                    if (TaskSceneManager.instance.GetCurPanelNum() == 0)
                    {
                        TVCtrl_UI.instance.scenesArr[index].btnArr[0].downBtn = TVCtrl_UI.instance.scenesArr[index].btnArr[preLength + i].keyBtn;
                    }
                }

                if (Util_zh.CheckValue(i + 1, 0, this.taskBarList.Count))
                {
                    TVCtrl_UI.instance.scenesArr[index].btnArr[preLength + i].downBtn = TVCtrl_UI.instance.scenesArr[index].btnArr[preLength + i + 1].keyBtn;
                }
                else
                {
                    // The last daily bar links down to entry 2, and entry 2 links back up to it;
                    // the last growth bar keeps whatever down link it already had.
                    TVCtrl_UI.instance.scenesArr[index].btnArr[preLength + i].downBtn = TVCtrl_UI.instance.scenesArr[index].btnArr[2].keyBtn;
                    TVCtrl_UI.instance.scenesArr[index].btnArr[2].upBtn = TVCtrl_UI.instance.scenesArr[index].btnArr[preLength + i].keyBtn;
                }
            }
        }
        if (taskType == TaskType.Growth)
        {
            int preLength = 3 + TaskDailyMgr.instance.taskBarTotalNum;
            for (int i = 0; i < this.taskBarList.Count; i++)
            {
                TVCtrl_UI.instance.scenesArr[index].btnArr[preLength + i].keyBtn = this.taskBarList[i].goFinishBtn;
            }
            for (int i = 0; i < this.taskBarList.Count; i++)
            {
                if (Util_zh.CheckValue(i - 1, 0, this.taskBarList.Count))
                {
                    TVCtrl_UI.instance.scenesArr[index].btnArr[preLength + i].upBtn = TVCtrl_UI.instance.scenesArr[index].btnArr[preLength + i - 1].keyBtn;
                }
                else
                {
                    TVCtrl_UI.instance.scenesArr[index].btnArr[preLength + i].upBtn = TaskSceneManager.instance.TaskHeadBtns[1];
                    if (TaskSceneManager.instance.GetCurPanelNum() == 1)
                    {
                        TVCtrl_UI.instance.scenesArr[index].btnArr[1].downBtn = TVCtrl_UI.instance.scenesArr[index].btnArr[preLength + i].keyBtn;
                    }
                }

                if (Util_zh.CheckValue(i + 1, 0, this.taskBarList.Count))
                {
                    TVCtrl_UI.instance.scenesArr[index].btnArr[preLength + i].downBtn = TVCtrl_UI.instance.scenesArr[index].btnArr[preLength + i + 1].keyBtn;
                }
                
            }
        }
    }


    public virtual void TaskBarBtnClick(int TaskTypeIndex)
    {
    }
}
