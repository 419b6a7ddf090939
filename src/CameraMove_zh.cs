/*
 * Drives the race camera. It drifts right during the ready phase, then follows the main player
 * with smoothed motion, changes the tk2d zoom according to trigger zones and can shake.
 * GameManager events switch phases: ReadyRun sets IsReadyState, StartRun clears it and sets
 * IsStart, and EndRun or ForceToEnd hide the pause button. Colliders tagged Far, Close, Center,
 * Finish and FinishJump change the zoom direction, the vertical center, the finish zoom and the
 * final stop position. Awake also loads the map background under BGCamera.
 */
using UnityEngine;

/// <summary>
/// 镜头移动脚本
/// </summary>
public class CameraMove_zh : MonoBehaviour
{

    public tk2dCamera mainCamera;

    public tk2dCamera BGCamera;

    Transform character;

    /// <summary>
    /// 是否拉伸胶卷
    /// </summary>
    private bool IsFar;
    /// <summary>
    /// 是否就绪运行
    /// </summary>
    private bool IsReadyState;
    /// <summary>
    /// 是否开启移动
    /// </summary>
    public bool IsStart;
    /// <summary>
    /// 是否结束
    /// </summary>
    private bool IsFinish;
    /// <summary>
    /// 是否运来去了
    /// </summary>
    private bool IsArrive;

    /// <summary>
    /// Set on FinishJump; after arrival the camera only eases right until it reaches this x.
    /// </summary>
    private Vector3 CameraStopPos;

    float shakeDecay;
    float shakeIntensity;
    /// <summary>
    /// The unshaken position; Update moves it by cameraDelta each frame so a shake follows the
    /// camera's travel.
    /// </summary>
    Vector3 startShakePosition;
    bool isShaking;

    /// <summary>
    /// 镜头区域偏移
    /// </summary>
    public Vector3 UpDownloadOffset = new Vector3(0f, 1.5f, 0f);

    /// <summary>
    /// 镜头偏移
    /// </summary>
    public Vector3 CameraOffset = new Vector3(3.5f, 0f, -10);

    /// <summary>
    /// 镜头自动居中的对象位置
    /// </summary>
    public Vector3 CenterOffset = new Vector3(0, 0f,0f);

    /// <summary>
    /// 镜头速度
    /// </summary>
    Vector3 cameraVelocity = Vector3.zero;

    /// <summary>
    /// 镜头X轴速度
    /// </summary>
    float CameraSpeed_X = 0.15f;
    /// <summary>
    /// 镜头Y轴速度
    /// </summary>
    float CameraSpeed_Y = 0.5f;

    float CameraSpeed_ArriveEnd = 0.5f;

    /// <summary>
    /// During normal play ZoomFactor is clamped to 0.75..0.9; after Finish it may grow up to 1.4.
    /// </summary>
    float FarZoomFactor    = 0.75f;
    float CloseZoomFactor  = 0.9f;
    float FinishZoomFactor = 1.4f;

    /// <summary>
    /// These rates are applied per unit of camera x movement, not per second.
    /// </summary>
    float FarZoomFactorSpeed = 0.04f;
    float CloseZoomFactorSpeed = 0.02f;

    Vector3 LastCameraPos;
    Vector3 cameraDelta = Vector3.zero;
    Vector3 CameraTargetPos = Vector3.zero;

    public Transform BG;
    Vector3 CameraTargetPosX;
    Vector3 CameraTargetPosXY;

    public int GetStarsNumForKill = 10;

    public static CameraMove_zh Instance;

	private void Awake()	
	{
		Instance = this;	 
		CameraTargetPosXY.z=-10; //背景使用3D,为了防止背景遮挡,Z坐标不能变

        ChangeMapBG();
        ScreenAdaptation();
	}

    void ScreenAdaptation()
    {
        // A negative scale is clamped to -1 and negated before scaling the zooms; e.g. -0.5 gives
        // FarZoomFactor 0.75 * 0.9 * 0.5 = 0.3375. A scale of zero or more leaves them unchanged.
        float offsetScale = UISceneManager.screenOffsetScale;

        if (offsetScale < 0)
        {
            if (offsetScale < -1)
            {
                offsetScale = -1;
            }
            offsetScale = -offsetScale;

            FarZoomFactor *= 0.9f * offsetScale;
            CloseZoomFactor *= 0.9f * offsetScale;
            FinishZoomFactor *= 0.9f * offsetScale;
        }
    }

    void Start()
    {
		// Update dereferences character once IsStart is set, so it has to be assigned before
		// StartRun fires.
		character = CharacterAttributeOfMainPlayer.instance.mainPlayer;

        if (backMenuBtn != null)
        {
            backMenuBtn.gameObject.SetActive(false);
        }

        if (GlobalData.gameModeType == GameModeType.Practice)
        {
            PauseBtn.SetActive(true);
        }

        // Subscribed here and removed only in OnDestroy, so phase events still reach a disabled
        // camera.
        GameManager.intance.ReadyRun += ReadyRun;
        GameManager.intance.StartRun += StartRun;
        GameManager.intance.EndRun += OnEnd;
        GameManager.intance.ForceToEnd += OnEnd;
    }

    void OnDestroy()
    {
        GameManager.intance.ReadyRun -= ReadyRun;
        GameManager.intance.StartRun -= StartRun;
        GameManager.intance.EndRun -= OnEnd;
        GameManager.intance.ForceToEnd -= OnEnd;
    }

    void OnEnable()
    {
        CharacterAttributeOfMainPlayer.KillEvent += GetStarForKill;
        if (backMenuBtn != null)
        {
            backMenuBtn.OnDown += Quit;
        }
    }
    void OnDisable()
    {
        CharacterAttributeOfMainPlayer.KillEvent -= GetStarForKill;
        if (backMenuBtn != null)
        {
            backMenuBtn.OnDown -= Quit;
        }
    }

    void ChangeMapBG()
    {
        // The prefab path depends on mapTheme; without BGCamera the background is instantiated but
        // left unparented.
        GameObject tempPrefab = Instantiate(Resources.Load("GameMap/AllMapBG/BG_" + GlobalData.mapTheme.ToString())) as GameObject;

        if (BGCamera != null)
        {
            tempPrefab.transform.parent = BGCamera.transform;
            tempPrefab.transform.localPosition = new Vector3(0, 0, 10);
        }
    }

    public void Quit()
    {
        // Normal time scale is restored before the server is told and the loading scene is
        // requested.
        Time.timeScale = 1;
        MonoSingleton<KBEMgr>.Instance.reqLeaveGameScene();

        System.GC.Collect();

        PrefabNeeds.prefab.Clear();
        GlobalData.LoadLevel("PVELoadingScene", "UIScene");
    }

    void Update()
    {
        //在比赛就绪开始时，镜头才可以移动
        if (IsReadyState)
        {
            // Ready-phase drift of 0.8 units per second.
            transform.Translate(Vector3.right * 0.8f * Time.deltaTime);
        }

        if (IsStart)
        {
            if (!IsArrive)
            {
                LastCameraPos = transform.position;
                // Above the dead zone the target sits 1.5 below the player, below it 1.5 above,
                // and inside it at CenterOffset.y, so the camera moves vertically only once the
                // player leaves the zone.
                if (character.position.y - CenterOffset.y > UpDownloadOffset.y)
                {
                    //标准与1.5f相比 可以换成 当前CenterOffset.Y在范围内 的字样
                    //如果说正上方向出区域 ，镜头会向上方移动。 反之亦然。   情况为基本不变
                    CameraTargetPosX = Vector3.SmoothDamp(transform.position, character.position - UpDownloadOffset + CameraOffset, ref cameraVelocity, CameraSpeed_X);

                    CameraTargetPosXY.x = CameraTargetPosX.x;

                    // The factor grows with the SmoothDamp y step: a 0.2 step gives 0.6, so the
                    // camera moves 0.12 this frame; a step of 1 is taken in full.
                    CameraSpeed_Y = 0.5f + Mathf.Abs(CameraTargetPosX.y - LastCameraPos.y) * 0.5f;
                    CameraTargetPosXY.y = transform.position.y + (CameraTargetPosX.y - transform.position.y) * CameraSpeed_Y;
                    // z stays at -10 because only the x and y of CameraTargetPosXY are ever
                    // written.
                    transform.position = CameraTargetPosXY;
                }
                else if (character.position.y - CenterOffset.y < -UpDownloadOffset.y)//若是相反方向
                {
                    CameraTargetPosX = Vector3.SmoothDamp(transform.position, character.position + UpDownloadOffset + CameraOffset, ref cameraVelocity, CameraSpeed_X);

                    CameraTargetPosXY.x = CameraTargetPosX.x;

                    CameraSpeed_Y =0.5f +  Mathf.Abs(CameraTargetPosX.y - LastCameraPos.y) * 0.5f;

                    CameraTargetPosXY.y = transform.position.y + (CameraTargetPosX.y - transform.position.y) * CameraSpeed_Y;
                    transform.position = CameraTargetPosXY;
                }
                else
                {
                    CameraTargetPos.x = character.position.x;
                    CameraTargetPos.y = CenterOffset.y;//这个Y轴坐标基本不变化

                    CameraTargetPosX = Vector3.SmoothDamp(transform.position, CameraTargetPos + CameraOffset, ref cameraVelocity, CameraSpeed_X);

                    CameraTargetPosXY.x = CameraTargetPosX.x;

                    CameraSpeed_Y =  0.5f +Mathf.Abs(CameraTargetPosX.y - LastCameraPos.y) * 0.5f;
                    
                    CameraTargetPosXY.y = transform.position.y + (CameraTargetPosX.y - transform.position.y)*CameraSpeed_Y;
                    transform.position = CameraTargetPosXY;
                }
                // This frame's movement; it drives the zoom and keeps the shake origin in step.
                cameraDelta = transform.position - LastCameraPos;
                if (!IsFinish)
                {
                    if (IsFar)
                    {
                        // In a Far zone the zoom shrinks while it is at least 0.75, in a Close
                        // zone it grows while it is at most 0.9, and both are then clamped;
                        // leftward movement reverses the change.
                        if (mainCamera.ZoomFactor >= FarZoomFactor)
                        {
                            mainCamera.ZoomFactor -= cameraDelta.x * FarZoomFactorSpeed;
                        }
                    }
                    else
                    {
                        if (mainCamera.ZoomFactor <= CloseZoomFactor)
                        {
                            mainCamera.ZoomFactor += cameraDelta.x * CloseZoomFactorSpeed;
                        }
                    }
                    if (mainCamera.ZoomFactor > CloseZoomFactor)
                    {
                        mainCamera.ZoomFactor = CloseZoomFactor;
                    }
                    if (mainCamera.ZoomFactor < FarZoomFactor)
                    {
                        mainCamera.ZoomFactor = FarZoomFactor;
                    }
                }
                else
                {
                    // After Finish, rightward motion raises the zoom toward 1.4.
                    if (mainCamera.ZoomFactor <= FinishZoomFactor)
                    {
                        mainCamera.ZoomFactor += cameraDelta.x * CloseZoomFactorSpeed;
                    }
                    if (mainCamera.ZoomFactor > FinishZoomFactor)
                    {
                        mainCamera.ZoomFactor = FinishZoomFactor;
                    }
                }
            }
            else
            {
                // The camera never moves back left: it eases toward the stop x only while it is
                // short of it.
                if (transform.position.x < CameraStopPos.x)
                {
                    transform.position = Vector3.SmoothDamp(transform.position, CameraStopPos, ref cameraVelocity, CameraSpeed_ArriveEnd);
                }
            }
        }

        // Once Finish is hit, shaking stops being applied, though the shake state stays set.
        if (isShaking && !IsFinish)
        {

            startShakePosition += cameraDelta;
            if (shakeIntensity > 0)
            {
                // Example: intensity 0.3 with decay 0.05 jitters for about six frames before
                // StopShake.
                Vector3 tempPosition = startShakePosition + Random.insideUnitSphere * shakeIntensity;
                tempPosition.z = transform.position.z;
                transform.position = tempPosition;
                shakeIntensity -= shakeDecay;
            }
            else
            {
                StopShake();
            }
        }
    }

    public void ShakeCamera(float iShakeIntensity, float iShakeDecay)
    {
        // A shake already running keeps its rest position, so back-to-back shakes don't drift;
        // intensity and decay are replaced.
        if (!isShaking)
        {
            startShakePosition = transform.position;
        }
        shakeIntensity = iShakeIntensity;
        shakeDecay = iShakeDecay;
        isShaking = true;
    }

    public Transform GetCharacter()
    {
        return character;
    }

    public void SetCharacter(Transform trans)
    {
        character = trans;
    }

    public void StopShake()
    {
        isShaking = false;
        // Snaps back to the tracked rest position.
        transform.position = startShakePosition;
        shakeIntensity = 0;
        shakeDecay = 1.0f;
    }

   private void ReadyRun()
    {
        IsReadyState = true;
    }

   private void StartRun()
    {
        IsReadyState = false;
        if (!GlobalData.isGMTest)
        {
            // The smoothing time shrinks as speed grows: a velocity of 5 gives 0.75 / 5 = 0.15,
            // the same as the GM-test value.
            CameraSpeed_X = 0.75f / CharacterAttributeOfMainPlayer.instance.mainPlayer.GetComponent<Character>().characterConstantVelocity;
        }
        else
        {
            CameraSpeed_X = 0.15f;
        }
        IsStart = true;
    }

   //镜头遇哪个区域就变化
    void OnTriggerEnter(Collider collider)
    {
        // The first matching tag returns; a "Start" tag is ignored.
        if (collider.CompareTag("Far"))
        {
            IsFar = true;
            return;
        }
        if (collider.CompareTag("Close"))
        {
            IsFar = false;
            return;
        }
        if (collider.CompareTag("Center"))
        {
          //改变镜头移动中心点 
            CenterOffset = new Vector3(0, collider.transform.position.y, 0);
            return;
        }
        if (collider.CompareTag("Start"))
        {
            return;
        }
        if (collider.CompareTag("Finish"))
        {
            if (!IsFinish)
            {
                IsFinish = true;
            }
            return;
        }
        if (collider.CompareTag("FinishJump"))
        {
            IsArrive = true;
            // Stops 2.5 units past the collider, keeping the current y and z.
            CameraStopPos = new Vector3(collider.transform.position.x + 2.5f, transform.position.y, transform.position.z);
            return;
        }
    }

    public void GetStar(Vector3 StarPos)
    {
        //星星从角色位置出发刷新
		UIAddStarEffect.instance.CreateStar(character.position - transform.position);
    }


    void GetStarForKill(Transform killer,Transform deather)
    {
        // Only kills by the main player award stars, GetStarsNumForKill of them.
        if (killer == CharacterAttributeOfMainPlayer.instance.mainPlayer)
        {
            CharacterControlOfMianPlayer.instance.GetStarForKill(GetStarsNumForKill);
        }
    }

    /// <summary>
    /// 击杀获得星星
    /// </summary>
    /// <param name="StarNum"></param>
    public void GetStarNumForKill(int StarNum)
    {
        // One star effect per awarded star.
        for (int i = 0; i < StarNum; i++)
        {
            UIAddStarEffect.instance.CreateStar(character.position - transform.position);
        }
    }

    public GameObject PauseBtn;

    void OnEnd()
    {
        // PauseBtn must be assigned, or this throws when the race ends.
        if (PauseBtn.activeSelf)
        {
            PauseBtn.SetActive(false);
        }
    }

    #region Event 
    public tk2dUIItem backMenuBtn;
    #endregion

    public bool IsEnd()
    {
        // True once a FinishJump trigger has been hit.
        return IsArrive;
    }

    public void ForceToEnd()
    {
        // Jumps straight to 1 right and 1.5 above the player, switches to finish zoom and
        // recenters the dead zone on the new height.
        IsFinish = true;
        CameraTargetPos = new Vector3(character.position.x + 1f, character.position.y + 1.5f, -10);
        transform.position = CameraTargetPos;
        CenterOffset = Vector3.up * transform.position.y;
    }
}
