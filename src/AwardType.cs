/// <summary>
/// 奖励类型. The values are the server's award codes: mail attachments, lottery prizes and
/// promotion rewards arrive as "type:amount" with these numbers ({"1":100} is 100 coins), and the
/// PVP entry fee type uses the same codes (1 coins, 2 diamonds, 0 free). ToString() is also the
/// sprite name, so the names must stay lower-case as the atlases spell them.
/// </summary>
public enum AwardType
{
    coin = 1,        //金币
    diamond = 2,     //钻石
    manual,          //体力
    pet,             //坐骑, awardNum is the mount id
    cloth,           //服装, awardNum is the costume id
    hat,             //帽子
    face,            //脸饰
    effect,          //尾气特效
    egg,             //坐骑蛋, awardNum is the 1-based egg quality
    character,       //角色
    skillslot,       //技能槽
}
