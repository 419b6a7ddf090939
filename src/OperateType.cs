/// <summary>
/// Controls a DISABLE* buff blocks; ToString() is passed to BuffMgr.AddBuff.
/// </summary>
public enum OperateType
{
    JUMPONE,
    JUMPTWO,
    SKILLONE,
    SKILLTWO,
}
