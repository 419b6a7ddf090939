/*
 * Shows one task row: its icon, description, progress bar, up to three rewards and an action
 * button whose sprite follows the task state. Setting completeValue drives the row: it picks the
 * state and updates the progress text and clip. When progress first reaches the goal, it raises
 * TaskSceneManager's pending-reward counter, and claiming through the button lowers it again.
 * Awake caches child components by path, so it must run before either property setter; Start then
 * lays out the awards from awardList.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The taskState setter maps each value to the action button sprite, and only Finish shows the
/// finished sprite and mask.
/// </summary>
public enum UITaskState
{
    /// <summary>
    /// 未开始
    /// </summary>
    NotBegin,
    /// <summary>
    /// 进行中
    /// </summary>
    InProgress,
    /// <summary>
    /// 领奖
    /// </summary>
    GetReward,
    /// <summary>
    /// 已完成
    /// </summary>
    Finish
}
public class TaskBar : MonoBehaviour
{
    public TaskType taskType = TaskType.Daily;

    /// <summary>
    /// 任务目标类型
    /// </summary>
    public TaskGoalType taskGoalType;

    private UITaskState _taskState;

    public UITaskState taskState
    {
        get { return _taskState; }
        set
        {
            // Only a change of state redraws. Both finished markers are hidden first and only
            // Finish turns them back on, while NotBegin keeps the current button sprite.
            if (_taskState != value)
            {
                _taskState = value;
                finishedSprite.renderer.enabled = false;
                completeMask.renderer.enabled = false;
                switch (_taskState)
                {
                    case UITaskState.NotBegin:
                        break;
                    case UITaskState.InProgress:
                        goFinishBtn.GetComponent<tk2dSprite>().SetSprite("btnText_2");
                        break;
                    case UITaskState.GetReward:
                        goFinishBtn.GetComponent<tk2dSprite>().SetSprite("btnText_1");
                        break;
                    case UITaskState.Finish:
                        finishedSprite.renderer.enabled = true;
                        completeMask.renderer.enabled = true;
                        goFinishBtn.GetComponent<tk2dSprite>().SetSprite("btnText_3");
                        break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Starts at -1, below any positive goal, so the first value reaching the goal counts as a
    /// crossing.
    /// </summary>
    private float _completeValue = -1;

    public float completeValue
    {
        get
        {
            return _completeValue;
        }
        set
        {
            // Non-negative values are progress. A negative value marks the task finished, showing
            // goal/goal with a full bar and setting progressValue to -1.
            if (value >= 0)
            {
                if (value < goal)
                {
                    taskState = UITaskState.InProgress;
                }
                else if (value >= goal && _completeValue < goal)
                {
                    value = goal;
                    taskState = UITaskState.GetReward;

                    if (taskType == TaskType.Daily)
                    {
                        TaskSceneManager.instance.dailyTaskMsgValue++;
                    }
                    else if (taskType == TaskType.Growth)
                    {
                        TaskSceneManager.instance.growthTaskMsgValue++;
                    }
                }
                _completeValue = value;
                // progressValue is rounded to two places and shifts the clip rect left by the
                // missing fraction. For example, goal 5 and value 3 give 0.6, text 3/5 and a rect
                // starting at x -0.4.
                progressValue = (float)System.Math.Round(_completeValue / goal, 2);

                progressText.text = _completeValue + "/" + goal;
                progressClip.ClipRect = new Rect(progressValue - 1, 0, 1, 1);
            }
            else
            {
                progressValue = -1;
                taskState = UITaskState.Finish;
                progressText.text = goal + "/" + goal;
                progressClip.ClipRect = new Rect(0, 0, 1, 1);
            }
        }
    }




    public float goal = 1;

    public float progressValue = 0;



    private string taskNameStr;

    /// <summary>
    /// 任务描述
    /// </summary>
    public string TaskNameStr
    {
        get
        {
            return taskNameStr;
        }
        set
        {
            taskNameStr = value;
            taskNameText.text = Util_zh.TextOfNewline(taskNameText, taskNameStr, 480);
        }
    }

    /// <summary>
    /// 描述
    /// </summary>
    private EasyFontTextMesh taskNameText;

    /// <summary>
    /// 进度描述
    /// </summary>
    private EasyFontTextMesh progressText;

    public tk2dUIItem goFinishBtn;

    private tk2dSprite finishedSprite;

    private Vector3 targetLocalPos;

    private tk2dClippedSprite progressClip;

    private tk2dSprite[] wardSprites;

    private TextMesh[] wardNumTexts;

    public int taskTypeIndex;

    public int dailyTaskID;

    private tk2dSprite taskSprite;

    private tk2dSprite completeMask;

    /// <summary>
    /// 任务类别 1：剧情战斗 2：活动副本
    /// </summary>
    public int taskSchedule;

    public List<TaskAward> awardList;

    void Awake()
    {
        taskNameText = transform.FindChild("TaskNameText").GetComponent<EasyFontTextMesh>();
        taskSprite = transform.FindChild("TaskSprite").GetComponent<tk2dSprite>();
        progressText = transform.FindChild("Progress/ProgressText").GetComponent<EasyFontTextMesh>();
        goFinishBtn = transform.FindChild("State/GoFinishBtn").GetComponent<tk2dUIItem>();

        finishedSprite = transform.FindChild("State/FinishedSprite").GetComponent<tk2dSprite>();
        completeMask = transform.FindChild("State/completeMask").GetComponent<tk2dSprite>();
        progressClip = transform.FindChild("Progress/ProgressClip").GetComponent<tk2dClippedSprite>();

        // Three reward slots exist, so awardList may hold at most three entries.
        wardSprites = new tk2dSprite[3];
        wardNumTexts = new TextMesh[wardSprites.Length];
        for (int i = 0; i < wardSprites.Length; i++)
        {
            wardSprites[i] = transform.FindChild("AwardPanel/Award_" + i).GetComponent<tk2dSprite>();
            wardNumTexts[i] = wardSprites[i].transform.FindChild("NumText").GetComponent<TextMesh>();
        }
    }

    void OnEnable()
    {
        goFinishBtn.OnClick += GoFinishBtnClick;
    }

    void OnDisable()
    {
        goFinishBtn.OnClick -= GoFinishBtnClick;
    }

    private void GoFinishBtnClick()
    {
        UISoundMgr.instance.PlayerBtnSound();
        // While in progress the button calls GoToFinishTask with the task's goal type. At
        // GetReward it claims the reward and lowers the counter raised in completeValue. Other
        // states do nothing.
        if (taskState == UITaskState.InProgress)
        {
            TaskSceneManager.instance.GoToFinishTask(taskGoalType);
        }
        else if (taskState == UITaskState.GetReward)
        {
            TaskSceneManager.instance.BarGetBtnClick(taskType, taskTypeIndex);
            if (taskType == TaskType.Daily)
            {
                TaskSceneManager.instance.dailyTaskMsgValue--;
            }
            else if (taskType == TaskType.Growth)
            {
                TaskSceneManager.instance.growthTaskMsgValue--;
            }
        }
    }

    void Start()
    {
        SetAward();
    }

    void SetAward()
    {
        if (taskType == TaskType.Daily)
        {
            // Daily icons come from a 5 by 3 table indexed by taskTypeIndex and dailyTaskID.
            // Growth icons come from a 7-entry list indexed by taskTypeIndex.
            taskSprite.SetSprite("taskSprite_" + dailySpriteID[taskTypeIndex, dailyTaskID]);
        }
        else if (taskType == TaskType.Growth)
        {
            taskSprite.SetSprite("taskSprite_" + growthSpriteID[taskTypeIndex]);
        }
        for (int k = 0; k < awardList.Count; k++)
        {
            wardSprites[k].SetSprite("Award" + awardList[k].currency);
            wardNumTexts[k].text = awardList[k].num.ToString();

            // Awards are right-aligned 0.62 apart with the last one at x 1.63, e.g. two awards sit
            // at 1.01 and 1.63.
            wardSprites[k].transform.localPosition = new Vector3(1.63f - (awardList.Count - 1 - k) * 0.62f, wardSprites[k].transform.localPosition.y, wardSprites[k].transform.localPosition.z);
            wardSprites[k].gameObject.SetActive(true);

        }
    }
    //TaskType.Daily
    private int[,] dailySpriteID = new int[,] { { 1, 2, 3 }, { 8, 5, 4 }, { 12, 13, 9 }, { 15, 14, 16 }, { 6, 7, 11 } };
    //TaskType.Growth
    private int[] growthSpriteID = new int[] { 2, 8, 5, 4, 6, 7, 16 };
}
