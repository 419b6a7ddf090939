/*
 * Base component for one announcement: AnalysisData copies id, type, name, title and content from
 * a parsed dictionary into protected fields, then uses SendMessage so scripts on the same
 * GameObject build their display from those fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class Notice : MonoBehaviour {

    public int noticeIndex = 0;

    protected long noticeID = 0;//公告ID
    protected int prmState = 0;//活动状态
    protected int noticeType = 0;//公告类型
    protected string noticeName;//公告名
    protected string noticeTitle;//公告标题
    protected string noticeContent;//公告内容
    protected System.DateTime startTime;//活动开始时间
    protected System.DateTime endTime;//活动结束时间
    protected object extern_info;//额外信息，根据不同公告类型有不同的表现形式
    protected Dictionary<string, object> contentDataDic ;//非静态公告数据信息Dic
    public int completeNum = 0;//可领取奖励数

    public int CompleteNum
    {
        get { return completeNum; }
        set
        {
            // Negative values are ignored and the previous count is kept.
            if (value < 0)
                return;
            completeNum = value;
        }
    }
    public void AnalysisData(Dictionary<string, object> info)
    {
        string startTimeStr = string.Empty;
        string endTimeStr = string.Empty;
        noticeID = System.Convert.ToInt64(info["id"]);
        noticeType = System.Convert.ToInt32(info["type"]);
        noticeName = info["name"] as string;
        noticeTitle = info["title"] as string;
        noticeContent = info["content"] as string;

        // InitData receivers such as NoticeObj read the fields assigned above, so this call must
        // stay after them.
        gameObject.SendMessage("InitData");
    }

	public void showPanel(bool isShow)
	{
		gameObject.SendMessage("ShowPanel", isShow);
	}
}
