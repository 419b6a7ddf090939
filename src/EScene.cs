/// <summary>
/// Main UI scenes. The value indexes UISceneManager.Scenes, its scene names {"主界面", "角色",
/// "任务", "设置", "商城", "寻宝", "匹配房间", "排行榜", "邮件"} and backgrounds, and is also the
/// TVCtrl_UI scene index (Promotion is a TV layout only).
/// </summary>
public enum EScene
{
    main = 0,       //主界面
    character = 1,  //角色
    task = 2,       //任务
    setting = 3,    //设置
    shop = 4,       //商城
    luckyDraw = 5,  //寻宝
    pvpRoom = 6,    //匹配房间
    rank = 7,       //排行榜
    mail = 8,       //邮件
    Promotion = 17, //活动 (TV scene only; the Prm pages link their buttons in scene 17)
}
