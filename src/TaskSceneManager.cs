/*
 * Hosts the task scene. Head buttons switch between the panels in TaskObjs by moving them to a
 * shown or hidden position. Three counters feed the new-message dots, and calls from bars are
 * routed to the matching panel or to a main-menu action. Index 0 is the daily panel and 1 the
 * growth panel, matching the head buttons, the first two newHints and navigation entries 0 and 1
 * of scene 2.
 */
using System;
using UnityEngine;

public class TaskSceneManager : SceneModuleMove
{
    public TaskManagerBase[] TaskObjs;

    public tk2dUIItem[] TaskHeadBtns;

    private int _dailyTaskMsgValue;

    private int _growthTaskMsgValue;

    private int _totalTaskMsgValue;

    public NewMsgHintDot[] newHints;

    /// <summary>
    /// Index of the shown panel; it starts at 0, so a first click on head button 0 changes nothing.
    /// </summary>
    public int curPanelNum;

    public static TaskSceneManager instance;

    private Vector3 ShowPos = Vector3.zero;

    /// <summary>
    /// Hidden panels are pushed 1 unit along z instead of being disabled, so their event
    /// subscriptions stay active.
    /// </summary>
    private Vector3 HidePos = new Vector3(0f, 0f, 1f);

    public int dailyTaskMsgValue
    {
        get
        {
            return this._dailyTaskMsgValue;
        }
        // Negative values are clamped to 0. Each write updates dot 0 and recomputes the total, so
        // daily 2 and growth 3 give a total of 5 on dot 2.
        set
        {
            if (value < 0)
            {
                value = 0;
            }
            this._dailyTaskMsgValue = value;
            this.newHints[0].ValueOfMsg = this._dailyTaskMsgValue;
            this.totalTaskMsgValue = this._dailyTaskMsgValue + this.growthTaskMsgValue;
        }
    }

    public int growthTaskMsgValue
    {
        get
        {
            return this._growthTaskMsgValue;
        }
        // Same clamping and total update, for dot 1.
        set
        {
            if (value < 0)
            {
                value = 0;
            }
            this._growthTaskMsgValue = value;
            this.newHints[1].ValueOfMsg = this._growthTaskMsgValue;
            this.totalTaskMsgValue = this.dailyTaskMsgValue + this._growthTaskMsgValue;
        }
    }

    public int totalTaskMsgValue
    {
        get
        {
            return this._totalTaskMsgValue;
        }
        set
        {
            if (value < 0)
            {
                value = 0;
            }
            this._totalTaskMsgValue = value;
            this.newHints[2].ValueOfMsg = this._totalTaskMsgValue;
        }
    }

    private void Awake()
    {
        TaskSceneManager.instance = this;
        ScreenAdaptation();
    }
    void ScreenAdaptation()
    {
        // Only a negative screen offset scale changes anything: each axis of the local scale drops
        // by 0.12 times its magnitude, so -0.5 takes 0.06 off.
        float scale = UISceneManager.screenOffsetScale;
        if (scale > 0)
        {
            return;
        }
        else if (scale < 0)
        {
            scale = -scale;
            transform.localScale -= (Vector3.one * 0.12f) * scale;
        }
    }
    private void OnEnable()
    {
        for (int i = 0; i < this.TaskHeadBtns.Length; i++)
        {
            this.TaskHeadBtns[i].OnClickUIItem += new Action<tk2dUIItem>(this.TaskBtnHeadClick);
        }
    }

    private void OnDisable()
    {
        for (int i = 0; i < this.TaskHeadBtns.Length; i++)
        {
            this.TaskHeadBtns[i].OnClickUIItem -= new Action<tk2dUIItem>(this.TaskBtnHeadClick);
        }
    }

    public int GetCurPanelNum()
    {
        return curPanelNum;
    }

    /// <summary>
    /// Lets other code switch tabs by index through the same path as a button click.
    /// </summary>
    public void TaskBtnHeadClick(int index)
    {
        this.TaskBtnHeadClick(this.TaskHeadBtns[index]);
    }

    private void TaskBtnHeadClick(tk2dUIItem btn)
    {
        for (int i = 0; i < this.TaskHeadBtns.Length; i++)
        {
            if (btn == this.TaskHeadBtns[i])
            {
                // Clicking the tab already shown returns before any sprite or panel changes.
                if (this.curPanelNum == i)
                {
                    return;
                }
                this.curPanelNum = i;
                // The selected tab gets the _1 sprites and its label at y -0.02, the others the _0
                // sprites at -0.05; ShowTaskBar then re-sorts the shown list.
                this.TaskHeadBtns[i].GetComponent<tk2dSprite>().SetSprite("MenuBtn_1");
                this.TaskHeadBtns[i].transform.FindChild("Sprite").GetComponent<tk2dSprite>().SetSprite(string.Format("taskText_{0}_1", i));
                Util_zh.SetLocalY(this.TaskHeadBtns[i].transform.FindChild("Sprite"), -0.02f);
                this.TaskObjs[i].transform.localPosition = this.ShowPos;
                this.TaskObjs[i].ShowTaskBar();
                if (GlobalData.isTVMode)
                {
                    // Only the shown panel's head entry links down to its first bar; the other
                    // head entry's down link is cleared.
                    if (i == 0)
                    {
                        TVCtrl_UI.instance.scenesArr[2].btnArr[0].downBtn = TaskDailyMgr.instance.GetTaskBarList()[0].goFinishBtn;
                        TVCtrl_UI.instance.scenesArr[2].btnArr[1].downBtn = null;
                    }
                    else
                    {
                        TVCtrl_UI.instance.scenesArr[2].btnArr[0].downBtn = null;
                        TVCtrl_UI.instance.scenesArr[2].btnArr[1].downBtn = TaskGrowthMgr.instance.GetTaskBarList()[0].goFinishBtn;
                    }
                }

            }
            else
            {
                this.TaskHeadBtns[i].GetComponent<tk2dSprite>().SetSprite("MenuBtn_0");
                this.TaskHeadBtns[i].transform.FindChild("Sprite").GetComponent<tk2dSprite>().SetSprite(string.Format("taskText_{0}_0", i));
                Util_zh.SetLocalY(this.TaskHeadBtns[i].transform.FindChild("Sprite"), -0.05f);
                this.TaskObjs[i].transform.localPosition = this.HidePos;
            }
        }
    }

    /// <summary>
    /// Maps a bar's goal type to the main-menu action that leads to it. None leaves the task scene
    /// only in TV mode, and unlisted types do nothing.
    /// </summary>
    public void GoToFinishTask(TaskGoalType type)
    {
        switch (type)
        {
            case TaskGoalType.None:
                if (GlobalData.isTVMode)
                {
                    UISceneManager.Instance.SwitchScene(EScene.main);
                }
                break;
            case TaskGoalType.PVPLadder:
                MainSceneManager.instance.LadderModeBtnClick();
                break;
            case TaskGoalType.PVPNormal:
                MainSceneManager.instance.NormalModeBtnClick();
                break;
            case TaskGoalType.PVP:
                UISceneManager.Instance.SwitchScene(EScene.main);
                break;
            case TaskGoalType.Level:
                MainSceneManager.instance.LevelModeBtnClick();
                break;
            case TaskGoalType.Game:
                UISceneManager.Instance.SwitchScene(EScene.main);
                break;
            case TaskGoalType.Character:
                MainSceneManager.instance.CharacterBtnClick();
                break;
            case TaskGoalType.Mount:
                MainSceneManager.instance.PetBtnClick();
                break;
            case TaskGoalType.Egg:
                MainSceneManager.instance.EggBtnClick();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Passes a claim to the first panel whose taskType matches; if none matches, nothing happens.
    /// </summary>
    public void BarGetBtnClick(TaskType taskType, int taskTypeIndex)
    {
        for (int i = 0; i < this.TaskObjs.Length; i++)
        {
            if (this.TaskObjs[i].taskType == taskType)
            {
                this.TaskObjs[i].TaskBarBtnClick(taskTypeIndex);
                return;
            }
        }
    }
}
