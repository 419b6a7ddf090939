/*
 * Drives the PVP loading screen. It loads the target scene asynchronously with activation held
 * back and moves a displayed percentage toward the real progress one point per frame. Every half
 * second it reports this player's displayed progress to the server as room event 9. When this
 * client owns the room, it also reports simulated progress for up to three robots. The scene
 * activates only after PVPSystem raises PVPLoadFinish, plus a half-second delay. Server leave-room
 * events record the departed plot in GlobalData.network.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PVPLoading_zh : MonoBehaviour
{

    AsyncOperation async;

    int progress;
    int displayProgress;

    int unrealProgress;//假进度  

    private long dbidOfme;
    private bool isMaster;
    private List<long> robotDBID = new List<long>();
    /// <summary>
    /// Sized for three robots, so RobotProgress can only index the first three robot DBIDs.
    /// </summary>
    private int[] robotProgress = new int[3];
    private int[] robotProgressSpeed = new int[3];


    #region 初始化方法
    void OnEnable()
    {
        PVPSystem.PVPLoadFinish +=PVPLoadFinish;
    }

    void OnDisable()
    {
		PVPSystem.PVPLoadFinish -=PVPLoadFinish;
    }

    void Start()
    {
        for (int i = 0; i < robotProgressSpeed.Length; i++)
        {
            // The integer Random.Range excludes its maximum, so each robot's base speed is 15 to
            // 29 points per report.
            robotProgressSpeed[i] = Random.Range(15,30);
        }
        dbidOfme = MonoSingleton<KBEMgr>.Instance.GetDBID();
        if (GlobalData.TargetLoadLevelName == "GameScene")
        {
            if(GlobalData.gameModeType!=GameModeType.Guide)
            TemporaryData.GetInstance().GetBouns();

            KBEngine.Event.registerOut("onLeaveRoom", this, "onLeaveRoom");
        }

        StartCoroutine(loadScene());
        // Clears the plot list that onLeaveRoom fills, so disconnects from an earlier room are not
        // carried over.
        GlobalData.network.Clear();
        isMaster = PVPLoadCreateCharacter.instance.GetRoomOwner();
        if (isMaster)
        {
            // Only the owner fetches robot IDs; for everyone else the list stays empty and no
            // robot coroutines start.
            robotDBID = PVPLoadCreateCharacter.instance.GetRobotDBID();
        }

        // Started after robotDBID is assigned, because SendProgressToSvr reads its count once when
        // it starts the robot coroutines.
        StartCoroutine(SendProgressToSvr());
    }

    #endregion

    #region 脚本销毁掉用的方法
    //脚本销毁执行方法
    void OnDestroy()
    {
        KBEngine.Event.deregisterOut(this);
    }
    #endregion
    /**
     * 处理来之服务器推送过来的事件，单人备战阶段第二名后跳出房间，推送断线消息
     */
    public void onLeaveRoom(uint plot)
    {
        // A plot is recorded once, even if the server repeats the event.
        if (!GlobalData.network.Contains((int)plot))
        {
            GlobalData.network.Add((int)plot);
        }
    }

    #region 云端资源
    IEnumerator loadScene()
    {        
        if (GlobalData.TargetLoadLevelName != null)
        {
            async = Application.LoadLevelAsync(GlobalData.TargetLoadLevelName);
            // With activation held back, async.progress stops at 0.9 until activation is allowed,
            // which is why the loop below ends at 0.9.
            async.allowSceneActivation = false;

            while (async.progress < 0.9f)
            {
                // Real progress 0.45 becomes a target of 45, and the displayed value then climbs
                // by one per frame toward it.
                progress = (int)(async.progress * 100);

                while (displayProgress < progress)
                {
                    displayProgress += 1;
                    yield return new WaitForEndOfFrame();
                }
                yield return null;
            }

            // Once loading reaches 0.9, the target jumps to 100 so the display counts all the way
            // up.
            progress = 100;

            while (displayProgress < progress)
            {
                displayProgress += 1;
                yield return new WaitForEndOfFrame();
            }
        }
        else
        { 
            yield return new WaitForEndOfFrame();
        }

    }
    #endregion

    #region 跳场景
    IEnumerator SendProgressToSvr()
    {
        for (int i = 0; i < robotDBID.Count; i++)
        {
            // Started by name, so the coroutine receives the robot's index as its single argument.
            StartCoroutine("RobotProgress",i);
        }
        yield return new WaitForSeconds(0.1f);
        // Sends the current displayed value every half second and stops right after sending 100
        // once.
        while (displayProgress <= 100)
        {
            MonoSingleton<KBEMgr>.Instance.reqTriggerRoomEvent(9, -1, 0, dbidOfme + "," + displayProgress,-1);
            if (displayProgress == 100)
            {
                break;
            }
            yield return new WaitForSeconds(0.5f);
        }
    }
    IEnumerator RobotProgress(int index)
    {
        // A random delay of up to half a second staggers the robots so they do not report in step.
        yield return new WaitForSeconds(Random.Range(0f, 0.5f));
        while (robotProgress[index] < 100)
        {
            // Each step adds between speed-5 and speed+4; a speed of 20 gives 15 to 24 per half
            // second, so a robot reaches 100 in roughly five reports.
            robotProgress[index] += Random.Range(robotProgressSpeed[index] - 5, robotProgressSpeed[index] +5);
            if (robotProgress[index] > 100)
            {
                robotProgress[index] = 100;
            }
            // Robot reports use 0 as the second argument, while this player's own report uses -1.
            MonoSingleton<KBEMgr>.Instance.reqTriggerRoomEvent(9, 0, 0, robotDBID[index] + "," + robotProgress[index], -1);
            yield return new WaitForSeconds(0.5f);
        }
    }

    #endregion
    private void PVPLoadFinish()
    {
        StartCoroutine(WaitForSceneActivation());
    }

    private IEnumerator WaitForSceneActivation()
    {
        yield return new WaitForSeconds(0.5f);
        // Letting the scene activate completes the LoadLevelAsync operation started in loadScene.
        async.allowSceneActivation = true;
    }
}
