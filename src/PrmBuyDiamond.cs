/*
 * Drives a promotion that rewards cumulative diamond purchases across several tiers. InitData
 * reads the tier targets, the saved per-tier progress and the gift lists from the promotion and
 * user dictionaries, then InitPanel spawns one task bar per tier. Purchase events from
 * PrmDataSystem add to the running total and refresh every bar. Claiming a tier marks its progress
 * as -1 and saves the whole progress list back as a comma-separated string. CompleteNum is reset
 * here and counted back up by the bars whenever they report a reached but unclaimed tier.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrmBuyDiamond : PrmTask
{
    public Transform barContent;
    public int taskCount = 0;
    /// <summary>
    /// One target per tier, in the order the tiers are listed in "taskTgt".
    /// </summary>
    private int[] taskTargetValueArr;//达成目标
    /// <summary>
    /// Per-tier progress clamped to its target; a negative entry marks a tier whose reward was
    /// already claimed and is never overwritten.
    /// </summary>
    private int[] taskCurValueArr;
    private Vector3 barInitPos = new Vector3(0, 1.08f, 0);
    private Vector2 barOffset = new Vector2(0, -0.93f);

    public PrmBuyDiamondTaskBar buyDiamondBarPre;
    private PrmBuyDiamondTaskBar[] buyDiamondBarArr;
    private int buyDiamondValue = 0;
    public UIScrollableArea_zh scroll;

    public tk2dUIItem wantBuyBtn;

    /// <summary>
    /// Reward list per tier, indexed the same way as the target array.
    /// </summary>
    private List<List<Award>> giftList = new List<List<Award>>();
    public static PrmBuyDiamond instance;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        PrmDataSystem.UpdatePrmData += UpdatePrmData;
        wantBuyBtn.OnClick += BuyDiamoundBtnClick;
    }

    void OnDisable()
    {
        PrmDataSystem.UpdatePrmData -= UpdatePrmData;
        wantBuyBtn.OnClick -= BuyDiamoundBtnClick;
    }

    /// <summary>
    /// Ignores events for other promotion types. CompleteNum is cleared first because each
    /// SetProgress call below increments it again for every tier whose progress equals its target.
    /// For example, with targets 100 and 500 and a new total of 300, the first tier becomes 100/100
    /// and is counted, while the second becomes 300/500.
    /// </summary>
    void UpdatePrmData(int type, float newData)
    {
        if (type == prmType)
        {
            CompleteNum = 0;
            buyDiamondValue += (int)newData;
            for (int i = 0; i < taskCount; i++)
            {
                if (taskCurValueArr[i] >= 0)
                {
                    if (buyDiamondValue >= taskTargetValueArr[i])
                    {
                        taskCurValueArr[i] = taskTargetValueArr[i];
                    }
                    else
                    {
                        taskCurValueArr[i] = buyDiamondValue;
                    }
                }
                buyDiamondBarArr[i].SetProgress(taskCurValueArr[i], taskTargetValueArr[i]);
            }
        }
    }

    protected override void InitData()
    {
        // Both "taskCur" and "taskTgt" are comma-separated integer lists, and "taskCur" must have
        // at least as many entries as "taskTgt".
        buyDiamondValue = System.Convert.ToInt32(userDataDic["buyDiamondValue"]);
        string targetStr = prmDataDic["taskTgt"] as string;
        string curStr = userDataDic["taskCur"] as string;

        string[] targetNumStr = targetStr.Split(',');
        string[] curNumStr = curStr.Split(',');

        taskCount = targetNumStr.Length;
        taskTargetValueArr = new int[taskCount];
        taskCurValueArr = new int[taskCount];//得到值为-1
        buyDiamondBarArr = new PrmBuyDiamondTaskBar[taskCount];

        for (int i = 0; i < taskCount; i++)//拆分的值转换成int型
        {
            taskTargetValueArr[i] = int.Parse(targetNumStr[i]);
            taskCurValueArr[i] = int.Parse(curNumStr[i]);
        }
        // Each gift entry is re-serialized and parsed into a dictionary whose keys are award-type
        // numbers, parsed as float and then truncated to int (for example "2" becomes 2), and
        // whose values are the counts.
        List<object> gifts = prmDataDic["gift"] as List<object>;
        string giftStr = null;
        for (int i = 0; i < gifts.Count; i++)
        {
            giftStr = MiniJSON.Json.Serialize(gifts[i]);
            List<Award> list = new List<Award>();
            Dictionary<string, object> info = Util_zh.JsonToDic(giftStr);
            foreach (string key in info.Keys)
            {
                Award award;
                award = new Award();
                award.awardType = (AwardType)((int)(float.Parse(key)));
                award.awardNum = System.Convert.ToInt32(info[key]);
                list.Add(award);
            }
            giftList.Add(list);
        }
        HandleData();
        
    }

    void HandleData()
    {
        InitPanel();
    }

    void InitPanel()
    {
        PrmBuyDiamondTaskBar item = null;
        string text = string.Empty;
        CompleteNum = 0;
        for (int i = 0; i < taskCount; i++)
        {
            // Bars are stacked downward by the bar offset; for example, tier 2 sits at y = 1.08 +
            // 2 × (-0.93) = -0.78.
            item = buyDiamondBarPre.Spawn();
            item.transform.SetParent(barContent);
            item.transform.localPosition = barInitPos + i * Vector3.up * barOffset.y;
            item.attribute.taskName = "累计充值 " + taskTargetValueArr[i] + " 钻石";

            if (taskCurValueArr[i] >= 0)
            {
                if (buyDiamondValue >= taskTargetValueArr[i])
                {
                    taskCurValueArr[i] = taskTargetValueArr[i];
                }
                else
                {
                    taskCurValueArr[i] = buyDiamondValue;
                }
            }
            item.SetIndex(i);
            item.SetProgress(taskCurValueArr[i], taskTargetValueArr[i]);
            item.attribute.awardList = giftList[i];
            buyDiamondBarArr[i] = item;
        }
        // Up to three bars fit in a fixed length. Each further bar adds 0.93, so five tiers give
        // 0.67 + 2 × 0.93 = 2.53.
        if (taskCount < 4)
        {
            scroll.ContentLength = 1.01f;
        }
        else
        {
            scroll.ContentLength = 0.67f - (taskCount - 3) * barOffset.y;
        }
    }

    /// <summary>
    /// The total passed as 0 makes the bar keep its stored target. Progress is saved as a string
    /// such as "-1,300,500" after the trailing comma is removed.
    /// </summary>
    public void GetAward(int index)
    {
        taskCurValueArr[index] = -1;
        CompleteNum--;
        buyDiamondBarArr[index].SetProgress(taskCurValueArr[index], 0);
        PromotionManager.instance.OpenGetAwardPanel(giftList[index], true);
        string taskCurStr = string.Empty;
        for (int i = 0; i < taskCount; i++)
        {
            taskCurStr = taskCurStr + taskCurValueArr[i] + ",";
        }
        taskCurStr = taskCurStr.Remove(taskCurStr.Length - 1);
        PrmDataSystem.FreshUserOtherData(prmType, "taskCur", taskCurStr);
    }

    void BuyDiamoundBtnClick()
    {
        PromotionManager.instance.ClosePanel();
        UpBarManager.instance.ShopSwitch(0);
    }

    /// <summary>
    /// The panel is hidden by moving it to local z = 1 rather than being deactivated, so it stays
    /// enabled and keeps its event subscriptions.
    /// </summary>
    public override void ShowPanel(bool isShow)
    {
        if (isShow)
        {
            transform.localPosition = Vector3.zero;
            if (taskCount < 4)
            {
                scroll.ContentLength = 1.01f;
            }
            else
            {
                scroll.ContentLength = 0.67f - (taskCount - 3) * barOffset.y;
            }
        }
        else
        {
            transform.localPosition = Vector3.forward;
        }
    }

    public int[] GetTaskTargetValueArr()
    {
        return taskTargetValueArr;
    }

    /// <summary>
    /// Returns the live array; the task bars read it to check whether every tier has been claimed.
    /// </summary>
    public int[] GetTaskCurValueArr()
    {
        return taskCurValueArr;
    }
}
