/*
 * Drives the growth-task panel, where each bar shows the current stage of one task chain from
 * GrowthTaskManager. InitTaskBar reads the chain count and the stage list, and shows a finished
 * chain at its last stage with progress -1. GrowthTaskManager.GrowthEvent calls FreshData to
 * reload bars still in progress. A claim either advances the chain or marks it finished, and the
 * list is then re-sorted. myComparer_Task, used by TaskManagerBase.ListSort, orders the bars of
 * both panels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TaskGrowthMgr : TaskManagerBase
{
    public static TaskGrowthMgr instance;

    private void Awake()
    {
        TaskGrowthMgr.instance = this;
        this.InitPos = new Vector3(0f, 1.58f, 0f);
        this.singlePageLine = 4.38f;
    }

    private void OnEnable()
    {
        GrowthTaskManager.GrowthEvent += new GrowthTaskManager.DateFresh(this.FreshData);
    }

    private void OnDisable()
    {
        GrowthTaskManager.GrowthEvent -= new GrowthTaskManager.DateFresh(this.FreshData);
    }

    /// <summary>
    /// Same one-at-a-time scroll animation as the daily panel.
    /// </summary>
    public void moveToValue(int index)
    {
        this.StopCoroutine("movetovalue");
        this.StartCoroutine("movetovalue", index);
    }

    IEnumerator movetovalue(int index)
    {
        float cur = scroll.Value;
        // With 5 bars, index 0 targets 0 and index 4 targets 1.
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
        this.taskBarTotalNum = GrowthTaskManager.instance.GetGrowthTaskLength();
        TaskBar taskBar = null;
        this.taskSchedule = GrowthTaskManager.instance.GetGrowthTaskSchedule();
        bool flag = false;
        for (int i = 0; i < this.taskBarTotalNum; i++)
        {
            flag = GrowthTaskManager.instance.IsFinish(i);
            GrowthTaskData growthTaskData = null;
            if (!flag)
            {
                growthTaskData = GrowthTaskManager.instance.InitGrowthTask(i, this.taskSchedule[i]);
            }
            else
            {
                // For a finished chain the stage is stepped back by one before its data is loaded,
                // and the decremented value stays in taskSchedule.
                this.taskSchedule[i] = this.taskSchedule[i] - 1;
                growthTaskData = GrowthTaskManager.instance.InitGrowthTask(i, this.taskSchedule[i]);
            }
            taskBar = ObjectPoolExtensions.Spawn<TaskBar>(this.taskPre, base.transform.position + Vector3.forward);
            taskBar.transform.SetParent(this.Content);
            taskBar.transform.localScale = Vector3.one;
            taskBar.taskTypeIndex = i;
            taskBar.taskType = this.taskType;
            taskBar.taskSchedule = this.taskSchedule[i];
            taskBar.taskGoalType = growthTaskData.taskGoalType;
            taskBar.TaskNameStr = growthTaskData.explain;
            taskBar.awardList = growthTaskData.awardList;
            taskBar.goal = growthTaskData.target;
            if (!flag)
            {
                taskBar.completeValue = GrowthTaskManager.instance.ThisTaskSchedule(i);
            }
            else
            {
                // -1 shows the chain as claimed, and FreshData skips such bars.
                taskBar.completeValue = -1f;
            }
            this.taskBarList.Add(taskBar);
            if (GlobalData.isTVMode)
            {
                BtnLink btnLink = new BtnLink();
                TVCtrl_UI.instance.scenesArr[2].btnArr.Add(btnLink);
            }
        }
        this.InitScroll();
    }

    private void FreshData(int type)
    {
        // Unlike the daily panel, there is no range check on type and no finished count to update.
        // Only bars still in progress are reloaded, each from its own stored stage.
        for (int i = 0; i < this.taskBarList.Count; i++)
        {
            if (this.taskBarList[i].taskTypeIndex == type && this.taskBarList[i].completeValue >= 0f && this.taskBarList[i].completeValue < this.taskBarList[i].goal)
            {
                GrowthTaskData growthTaskData = GrowthTaskManager.instance.InitGrowthTask(this.taskBarList[i].taskTypeIndex, this.taskBarList[i].taskSchedule);
                this.taskBarList[i].TaskNameStr = growthTaskData.explain;
                this.taskBarList[i].taskGoalType = growthTaskData.taskGoalType;
                this.taskBarList[i].awardList = growthTaskData.awardList;
                this.taskBarList[i].goal = growthTaskData.target;
                this.taskBarList[i].completeValue = GrowthTaskManager.instance.ThisTaskSchedule(this.taskBarList[i].taskTypeIndex);
            }
        }
        this.ListSort();
    }

    public override void TaskBarBtnClick(int TaskTypeIndex)
    {
        for (int i = 0; i < this.taskBarList.Count; i++)
        {
            if (this.taskBarList[i].taskTypeIndex == TaskTypeIndex)
            {
                // After the reward, the next stage is read back from the taskSchedule list
                // obtained in InitTaskBar, rather than by incrementing the bar's own stage.
                GrowthTaskManager.instance.ReceiveReward(this.taskBarList[i].taskTypeIndex, this.taskBarList[i].taskSchedule);
                if (!GrowthTaskManager.instance.IsFinish(this.taskBarList[i].taskTypeIndex))
                {
                    this.taskBarList[i].taskSchedule = this.taskSchedule[this.taskBarList[i].taskTypeIndex];
                    GrowthTaskData growthTaskData = GrowthTaskManager.instance.InitGrowthTask(this.taskBarList[i].taskTypeIndex, this.taskBarList[i].taskSchedule);
                    this.taskBarList[i].TaskNameStr = growthTaskData.explain;
                    this.taskBarList[i].taskGoalType = growthTaskData.taskGoalType;
                    this.taskBarList[i].awardList = growthTaskData.awardList;
                    this.taskBarList[i].goal = growthTaskData.target;
                    this.taskBarList[i].completeValue = GrowthTaskManager.instance.ThisTaskSchedule(this.taskBarList[i].taskTypeIndex);
                }
                else
                {
                    // A finished chain keeps its last data and only changes state.
                    this.taskBarList[i].taskState = UITaskState.Finish;
                }
                this.ShowTaskBar();
                if (GlobalData.isTVMode)
                {
                    this.moveToValue(0);
                }
                return;
            }
        }
    }
}

/// <summary>
/// Sorts bars by progressValue descending, then completeValue descending, then taskTypeIndex
/// descending. For example, a bar with progress 1 comes before one with 0.5, and two bars equal on
/// both values put the higher index first. The final index comparison fixes the order of any two
/// bars with different indices even though List.Sort is unstable.
/// </summary>
internal class myComparer_Task : IComparer<TaskBar>
{
    public int Compare(TaskBar x, TaskBar y)
    {
        if (y.progressValue.CompareTo(x.progressValue) != 0)
        {
            return y.progressValue.CompareTo(x.progressValue);
        }
        if (y.completeValue.CompareTo(x.completeValue) != 0)
        {
            return y.completeValue.CompareTo(x.completeValue);
        }
        return y.taskTypeIndex.CompareTo(x.taskTypeIndex);
    }
}
