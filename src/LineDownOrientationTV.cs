/// <summary>
/// TV remote links of the friend panel: the index in scene 14's btnArr of the tab button that
/// sits above the request list (tabs 0 好友, 1 请求, 2 添加).
/// </summary>
public enum LineDownOrientationTV
{
    下 = 1,
}
