/*
 * Runs the hatching countdown for one egg whose EggItem sits on the same object. The end time
 * comes from the saved egg data for the egg's number. A once-per-second repeating invoke compares
 * it with the network time, writes the rest as HH:MM:SS and refreshes the egg panel while this egg
 * is selected. When the time runs out, or when StopCountHatchRestTime is called from outside, the
 * egg moves to state 3, which is stored through MountSystemManager. Start resumes the countdown
 * for an egg already in state 2.
 */
using UnityEngine;
using System;

/// <summary>
/// 倒计时管理类
/// </summary>
public class EggHatchTimer : MonoBehaviour
{
    public TextMesh HatchRestTimeText;
    int PetNumber;//坐骑蛋类型

    DateTime HatchTargetTime;
    TimeSpan HatchRestTime;
    int HatchNeedSeconds;//孵化需要时间
    public bool IsHatching = false;//是否在孵化中
    public bool IsFinishHatch = false;//是否完成孵化
    EggItem petNest;
    /// <summary>
    /// One tick, subtracted in GetRestHours so that a whole-hour remainder counts as the hour
    /// below.
    /// </summary>
    TimeSpan offTime = new TimeSpan(1L);

    void Start()
    {
        petNest = GetComponent<EggItem>();
        PetNumber = petNest.eggNum;
        JugeCountTime();
    }
    /// <summary>
    /// 在孵化按钮处实现倒计时
    /// </summary>
    public void StartHatch()
    {
        // Needs Start to have run first, since petNest is fetched there.
        IsHatching = true;
        IsFinishHatch = false;
        PetNumber = petNest.eggNum;
        NormalCountTime();
    }
    /// <summary>
    /// 正常计时开始
    /// </summary>
    public void NormalCountTime()
    {
        HatchTargetTime = GetHatchTargetTime(PetNumber);
        // Fires JugeHatchRestTime at once, then every second until StopCountHatchRestTime cancels
        // it.
        InvokeRepeating("JugeHatchRestTime", 0, 1);
    }
    /// <summary>
    /// 停止计时
    /// </summary>
    public void StopCountHatchRestTime(bool isFinished)
    {
        IsHatching = false;
        CancelInvoke("JugeHatchRestTime");

        IsFinishHatch = isFinished;

        // State 3 is set whatever isFinished is; the flag only changes IsFinishHatch.
        petNest.SetStateNum(3);
        MountSystemManager.instance.SetEggState(petNest.eggNum, 3);

        if (petNest == EggInfoManager.instance.GetCurEgg())
        {
            EggInfoManager.instance.FreshPanelInfo();
        }
    }
    void JugeCountTime()
    {
        if (petNest.GetState() == 2)
        {
            NormalCountTime();
        }
    }
    /// <summary>
    /// 获取倒计时结束时间
    /// </summary>
    DateTime GetHatchTargetTime(int PetIndex)
    {
        //进入游戏获取存入的蛋的状态
        HatchTargetTime = LoadingSaveData.GetInstance().eggData[PetIndex].time;
        return HatchTargetTime;
    }
    public void JugeHatchRestTime()
    {
        HatchRestTime = HatchTargetTime - Util_zh.GetTimer(KBEMgr.Instance.NetTime);

        if (HatchRestTime > TimeSpan.Zero)
        { 
            IsHatching = true;
            HatchRestTimeText.text = HatchRestTime.Hours.ToString("00") + ":" + HatchRestTime.Minutes.ToString("00") + ":" + HatchRestTime.Seconds.ToString("00");

            if (petNest == EggInfoManager.instance.GetCurEgg())
            {
                EggInfoManager.instance.FreshPanelInfo();
            }
        }
        else
        {
            StopCountHatchRestTime(true);
        }
    }
    /// <summary>
    /// 获取剩余小时数
    /// </summary>
    public int GetRestHours()
    {
        //以小时来计算
        HatchRestTime = HatchTargetTime - Util_zh.GetTimer(KBEMgr.Instance.NetTime) - offTime;
        // Example: exactly 2:00:00 left becomes 1:59:59.9999999, so Hours is 1; EggInfoManager
        // then adds 1 and prices it as two hours.
        return HatchRestTime.Hours;
    }
}
