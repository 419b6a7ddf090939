/// <summary>
/// 成长任务计数类型. The value is the key of GrowthTaskSaveData.growthTaskData, which a new save
/// creates with the keys 0..6.
/// </summary>
public enum GrowThTaskType
{
    accountLevel = 0,        //账号等级
    unlockRoleNumber,        //解锁角色数
    unlockMountNumber,       //解锁坐骑数
    killNumber_PVP,          //对战击杀数
    getFirst_PVP,            //对战第一名次数
    gameNumber_PVPLadder,    //天梯场次
    getScore_PVPLadder,      //天梯积分
}
