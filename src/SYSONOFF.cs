/// <summary>
/// Game systems the server opens and closes. The value indexes SysStateMgr.StateArr (6 slots);
/// the server numbers them from 1.
/// </summary>
public enum SYSONOFF
{
    rank = 0,      //排行榜
    luckyDraw,     //寻宝
    promotion,     //活动
    friend,        //好友
    mail,          //邮件
    shop,          //商城
}
