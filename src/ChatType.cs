/// <summary>
/// 聊天类型. The first three are the chat tabs in tab order ((ChatType)index + "_0" is the tab
/// icon sprite); isMe and isOtherPlayer are the two kinds of bubble in a ChatBar.
/// </summary>
public enum ChatType
{
    WrdChat = 0,  //世界
    RomChat = 1,  //房间
    FrdChat = 2,  //好友
    isMe,
    isOtherPlayer,
}
