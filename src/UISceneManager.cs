/*
 * Runs the menu's scene switching. Each scene object is parked at its recorded start position, and
 * the active one is moved to the origin; every switch also updates the background, title, back
 * button and per-scene hooks. Awake records the start positions and shows the main scene one frame
 * later. SwitchScene, BackBtnClick and EscapeBtnDown all lead into the three-argument SwitchScene,
 * and each scene remembers the scene it was entered from for BackBtnClick to follow. The static
 * refuseInput and refuseExitScene flags gate input and leaving a scene.
 */
using UnityEngine;
using System.Collections;

	public class UISceneManager : MonoBehaviour
	{

	    #region 场景切换相关变量
	    //所有场景异步编辑的数组
	    public SceneModuleMove[] Scenes;
		//当前显示的场景索引
		public EScene curScene;
		//背景图片
		public tk2dSprite BG;
		//场景切换后的隐藏坐标
		Vector3[] SwitchSceneInitPos;
		//场景显示坐标
		Vector3 SwitchSceneShowOnPos = Vector3.zero;
		//场景名称数组
		string[] scenesNameArr = { "主界面", "角色", "任务", "设置", "商城", "寻宝", "匹配房间", "排行榜", "邮件" };
		//不同场景之间的背景下标对应
		int[] scenesBGArr = { 0, 0, 1, 1, 2, 2, 3, 1, 1 };
	    #endregion

		public AudioSource audioSource;

		//相机近裁面大小，用来适配 1344/756 的分辨率
		static float _screenOffsetScale = 999;
		/// <summary>
		/// Computed once on first read, with 999 marking it as not yet computed; assigning 999
		/// through the setter makes the next read compute it again.
		/// </summary>
		public static float screenOffsetScale {
			get {
				if (_screenOffsetScale == 999f) {
					float startScreenScale = 1.5f;
					float defScreenScale = startScreenScale;
					// For 16:9 the ratio is 1.778, above 1.5, giving (1.778 - 1.5) / (1.8 - 1.5) ≈
					// 0.93. For 4:3 it is 1.333, giving (1.333 - 1.5) / (1.5 - 1.3) ≈ -0.83.
					// Exactly 3:2 gives 0.
					float curScreenScale = (float)Screen.width / (float)Screen.height;
					if (curScreenScale > startScreenScale) {
						defScreenScale = 1.8f;
						_screenOffsetScale = (curScreenScale - startScreenScale) / (defScreenScale - startScreenScale);
					}else if (curScreenScale < startScreenScale) {
						defScreenScale = 1.3f;
						_screenOffsetScale = (curScreenScale - startScreenScale) / (startScreenScale - defScreenScale);
					}else {
						_screenOffsetScale = 0f;
					}
				}
				return _screenOffsetScale;
			}
			set {
				_screenOffsetScale = value;
			}
		}

	    //不允许退出场景
		public static bool refuseExitScene = false;

	    public ExitHint exitHintPre;

		//屏蔽输入遮罩
		public GameObject refuseInputMask;

		static bool _refuseInput = false;

	    /// <summary>
	    /// Setting this always stores the flag, but the mask and TV input state follow it only if
	    /// Instance is set at the time of assignment.
	    /// </summary>
	    public static bool refuseInput {
		    get {
				return _refuseInput;
			}
			set {
				_refuseInput = value;
				if (Instance != null) {
					Instance.refuseInputMask.gameObject.SetActive (_refuseInput);
					
					//如果是电视版，假输入状态取决于是否屏蔽输入操作
					if (GlobalData.isTVMode) {
						TVCtrl_UI.instance.acceptInput = !_refuseInput;
					}
				}
			}
	    }

	    public static UISceneManager Instance;

	    //背景切换过场图
	    public SpriteRenderer screenSprite;
	        
	    void Awake()
	    {	            
	        // Instance is assigned first so the static refuseInput setter can reach this manager
	        // during the rest of start-up.
	        Instance = this;

	        // 初始化MainCamera引用
	        TemporaryData.GetInstance().InitialData();
	        // 初始化账号信息单例
	        AccountInformation.Instance.mInit();

	        GlobalData.GetData();
	        ResourceLoading.GetInstance();
	        
	        //记录切换场景初始化坐标
	        SwitchSceneInitPos = new Vector3[Scenes.Length];
	        // Records each scene's editor position before anything moves it. Switching away puts a
	        // scene back here, so this must run before ShowMainScene moves the main scene.
	        for (int i = 0; i < Scenes.Length; i++)
	        {
	            SwitchSceneInitPos[i] = Scenes[i].transform.localPosition;
	        }

			audioSource.Play ();
	        StartCoroutine ("ShowMainScene");

	        if (GlobalData.isAutoTest) {
	            AutoCtrl.Instance.SetScene(1);
	        }

			//切换场景贴图适配
			screenSprite.sprite = Sprite.Create (GlobalData.texture, 
			                                     new Rect (0F, 0F, (int)((float)Screen.width / (float)Screen.height * 640), 640), 
			                                     new Vector2 (0.5F, 0.5F));
	    }

		//以动效显示主场景
		IEnumerator ShowMainScene () {
			yield return 1;
			// Clears any exit lock and makes main the current scene before placing it at the show
			// position and starting its animation.
			refuseExitScene = false;
			curScene = EScene.main; 
			Scenes[(int)curScene].transform.localPosition = SwitchSceneShowOnPos;
			Scenes[(int)curScene].Move();
			//通知服务器主场景运动状态数据
			KBEMgr.Instance.reqEnterScene (0, -1);
			//屏幕遮罩渐隐
			Util_zh.AlphaTo (screenSprite.gameObject, 1f, 0f, 0.7f, null);
			// The overlay was cut in Awake from GlobalData.texture, 640 pixels high and
			// screen-aspect wide (1137 for 1920x1080). It fades over 0.7 s and is destroyed when
			// the fade ends.
			Destroy (screenSprite.gameObject, 0.7f);
			yield return 1;
			// The in-UI guide check runs only while the guide step is below 44.
			if (AccountInformation.Instance.guideStep < 44) {
				GuideInUICtrl.Instance.JudgeGuide ();
			}
		}
	        
	    void OnEnable()
	    {
	        SysStateMgr.UpdateSysState += ChangeState;  //当系统状态发生改变时关闭相关面板
	    }

	    void OnDisable()
	    {
	        SysStateMgr.UpdateSysState -= ChangeState;
	    }

	    //关闭系统相关面板
	    void ChangeState(SYSONOFF sys, int state)
	    {
	        // Only state 1 acts. Rank, draw, mail and shop switch back to main if their scene is
	        // showing; promotion and friend close their panel if it is open. Other states and
	        // systems are ignored.
	        if (state == 1)
	        {
	            switch (sys)
	            {
	                case SYSONOFF.rank:
	                    if (curScene == EScene.rank)                    
	                        SwitchScene(EScene.main);	                 
	                    break;
	                case SYSONOFF.luckyDraw:
	                    if (curScene == EScene.luckyDraw)
	                        SwitchScene(EScene.main);
	                    break;
	                case SYSONOFF.promotion:
	                    if (PromotionManager.instance.isOpen)
	                        PromotionManager.instance.ClosePanel();
	                    break;
	                case SYSONOFF.friend:
	                    if (FriendPanelControl.instance.isOpen)
	                        FriendPanelControl.instance.ClosePanel(); 
	                    break;
	                case SYSONOFF.mail:
						if (curScene == EScene.mail)
	                        SwitchScene(EScene.main);			                   
	                    break;
	                case SYSONOFF.shop:
	                    if (curScene == EScene.shop)
	                        SwitchScene(EScene.main);
	                    break;
	                default:
	                    break;
	            }
	        }
	    }

		//以指定类型切换场景
	    public void SwitchScene(EScene NextScene)
	    {
	        // Shortcut that leaves the current scene as a forward move, so NextScene records where
	        // it came from.
	        SwitchScene(curScene, NextScene);
	    }
	        
	    public void SwitchScene(EScene PreviousScene, EScene NextScene)
	    {
	        SwitchScene(curScene, NextScene, false);
	    }

	    //切换场景,隐藏上一个场景，显示下一个场景
		public void SwitchScene(EScene PreviousScene, EScene NextScene, bool isBack)
	    {
	        // Runs even when NextScene equals curScene. The title, positions, isShowOn flags and
	        // background are refreshed, but the hooks below are skipped.
	        UpBarManager.instance.ShowSceneName(scenesNameArr[(int)NextScene]);

	        //关闭上一个场景
	        Scenes[(int)PreviousScene].transform.localPosition = SwitchSceneInitPos[(int)PreviousScene];
	        // The previous scene goes back to its position recorded in Awake. If Previous and Next
	        // are the same scene, the show step that follows wins.
	        Scenes[(int)PreviousScene].isShowOn = false;

	        //打开下一个场景
	        Scenes[(int)NextScene].transform.localPosition = SwitchSceneShowOnPos;
	        // The background index comes from scenesBGArr by scene index; for example, index 6
	        // maps to 3 and selects sprite BG_3.
	        Scenes[(int)NextScene].isShowOn = true;

			//切换背景
			BG.SetSprite("BG_" + scenesBGArr[(int)NextScene]);
			
	        
	        // Everything from here up to the TV handling runs only on a real change of scene.
	        if (curScene != NextScene)
	        {
	            curScene = NextScene;

				//记录返回的场景
				if (!isBack) {
					// A forward move stores where NextScene came from for BackBtnClick. A back
					// move leaves that link alone so the chain is kept, and leaving the character
					// scene on page 2 hides its display effect.
					Scenes[(int)NextScene].PreviousScene = PreviousScene;
				}else if (PreviousScene == EScene.character && CharacterSceneManager.instance.CurrentPageNum == 2) {
					CharacterShow.instance.HideEffect ();
				}
				
				//从pvp房间离开到其他场景,打开背景图片
				if (PreviousScene == EScene.pvpRoom) {
					
					// Leaving the PVP room restores the 2D background and turns the 3D camera off;
					// entering it does the reverse below.
					BG.renderer.enabled = true;
					Camera3DCtrl.instance.Camera3DEnable (false);
				}
				
				//离开抽奖场景
				if (PreviousScene == EScene.luckyDraw) {						
					LuckyDrawManager.instance.CloseAwardPanel ();
				}
				
				//离开排行榜场景
				if (PreviousScene == EScene.rank) {
					UpBarManager.instance.ShowOrHideCurrencyBar (true);
					RankManager.instance.CloseWindowPanel ();
				}

				//离开信箱
				if (PreviousScene == EScene.mail) {
					if (MailManager.instance.InfoPanelOfSys.activeSelf) {
						MailManager.instance.SysInfoPanelGetBtnClick ();
					}
				}

				//操作主界面
				if ((int)curScene == (int)EScene.main) {
					MainSceneManager.instance.FreshCharacter ();
				}
				
				//进入排行榜场景
				if (curScene == EScene.rank) {
					UpBarManager.instance.ShowOrHideCurrencyBar(false);
				}
	            
	            //进入pvp房间,关闭背景图片
				if (curScene == EScene.pvpRoom) {

					BG.renderer.enabled = false;
					Camera3DCtrl.instance.Camera3DEnable (true);
				}
	            
	            //开启新场景相关动效
	            Scenes[(int)NextScene].Move();
	            
	            //判断是否显示返回按钮
	            UpBarManager.instance.ShowBackButton(Scenes[(int)NextScene].HasBackButton);

				// Any sub-panel still open is closed on every real scene change.
				CheckPanelClose ();
			}
			
			//电视版处理
			if (GlobalData.isTVMode) {
				// TV mode maps mail to the MailBox TV scene and otherwise uses the EScene value
				// directly as the TV scene index.
				if (NextScene == EScene.mail) {
					TVCtrl_UI.instance.SwitchScene ((int)SceneMgr.MailBox);
				}else {
					TVCtrl_UI.instance.SwitchScene ((int)NextScene);
				}
			}
			
			UpBarManager.instance.ShowUpperMenuBar ();
		}

		//检测是否有子级面板打开并将其关闭
		void CheckPanelClose () {
			//从其他场景切换时关闭黑市面板
			if (BuyHint.instance.isOpen) {
				// Each panel is closed only if it is open. Unlike EscapeBtnDown, this closes all
				// of them in one call.
				BuyHint.instance.OnClick(BuyHint.instance.btn_fail);
			}

			//关闭玩家信息查看面板
			if (ShowPlayerInfoMgr.Instance.isOpen) {
				ShowPlayerInfoMgr.Instance.CloseInfoPanel ();
			}
			
			if (GetAwardManager.instance.isOpen) {
				GetAwardManager.instance.ClosePanel ();
			}
			
			if (FriendPanelControl.instance.isOpen) {
				FriendPanelControl.instance.ClosePanel ();
			}
			
			//关闭世界聊天面板
			if (ChatPanelManager.instance.isShowPanel) {
				ChatPanelManager.instance.ShowPanel(false);
			}
			
			if (PromotionManager.instance.isOpen) {
				PromotionManager.instance.ClosePanel ();
			}
			
			if (MainSceneManager.instance.isLevelHintOpen) {
				MainSceneManager.instance.LevelHintCancelBtnClick ();
			}

			//关闭玩家信息面板
			if (UserInfoManager.instance.isOpen) {
				UserInfoManager.instance.CloseBtnClick ();
			}

			if (PVPOptionMgr.instance.isOpen) {
				PVPOptionMgr.instance.ClosePanel ();
			}
		}

		//点击场景中的返回按钮的响应方法
	    public void BackBtnClick()
	    {  
			//关闭子场景打开的面板
			CheckPanelClose ();
			
	        // Panels are closed before this check, so a back press while exits are locked still
	        // closes them but stays in the scene.
	        if (refuseExitScene) { 
	            return;
	        }

	        // Leaving the PVP room tells the server first, then clears the local room data.
	        if (curScene == EScene.pvpRoom) {

				//告知服务器离开房间,同时清空房间数据
				RoomPlayerManager.instance.ReqLeaveRoom ();
				RoomControl.instance.ExitRoom ();
	        }

	        EScene TempScene = Scenes[(int)curScene].PreviousScene;
			// On character page 4, back is handed to PetBtnClick and no scene switch happens.
			if (curScene == EScene.character && CharacterSceneManager.instance.CurrentPageNum == 4) {
				CharacterSceneManager.instance.PetBtnClick ();
				return;
			}

			// Prevents bouncing between two scenes. If shop was entered from character and
			// character then from shop, backing out of character targets shop, whose link is
			// character, so main is used instead.
			if (Scenes [(int)TempScene].PreviousScene == curScene) {
				TempScene = EScene.main;
			}
	        // isBack true leaves the target's stored back link untouched.
	        SwitchScene(curScene, TempScene, true);		        
	    }
	    
	    void Update()
	    {
	        // Escape is ignored in TV mode.
	        if (Input.GetKeyDown(KeyCode.Escape) && !GlobalData.isTVMode)
	        {
	            EscapeBtnDown();
	        }
	    }
	        
		//点击Esc键执行的操作
		//Esc键和退出按钮事件
	    public void EscapeBtnDown()
	    {        
			//关闭子场景打开的面板
			if (refuseExitScene || GuideInUICtrl.isGuide) {
				// Each press closes at most one thing, checked in the order below, and does
				// nothing while exits are locked or the guide runs.
				return;
			}

			if (BuyHint.instance.isOpen) {	
				BuyHint.instance.OnClick(BuyHint.instance.btn_fail);
				return;
			}
			
			if (ShowPlayerInfoMgr.Instance.isOpen) {
				ShowPlayerInfoMgr.Instance.CloseInfoPanel ();
				return;
			}
			
			if (GetAwardManager.instance.isOpen) {
				GetAwardManager.instance.ClosePanel ();
				return;
			}
			
			if (FriendPanelControl.instance.isOpen) {
				FriendPanelControl.instance.ClosePanel ();
				return;
			}
			
			if (ChatPanelManager.instance.isShowPanel) {
				ChatPanelManager.instance.ShowPanel(false);
				return;
			}

			// On main, main-only panels are closed first; with none open, the exit flow starts.
			if (curScene == EScene.main) {
				if (PVPOptionMgr.instance.isOpen) {
					PVPOptionMgr.instance.ClosePanel();
					return;
				}
				if (PromotionManager.instance.isOpen) {
					PromotionManager.instance.ClosePanel ();
					return;
				}
				
				if (MainSceneManager.instance.isLevelHintOpen) {
					MainSceneManager.instance.LevelHintCancelBtnClick ();
					return;
				}
				
				if (UserInfoManager.instance.isOpen) {
					UserInfoManager.instance.CloseBtnClick ();
					return;
				}
				
				// Outside TV mode, Qudao logins call the Exit of the SDK object and others call
				// CallExit. TV mode spawns an exit prompt at (0, 1.8, -5) instead.
				if (GlobalData.loadMode == LoginMode.Qudao) {
					
					//接入渠道版本退出
					if (GlobalData.isTVMode) {
						ExitHint tempExitHint = exitHintPre.Spawn ();
						tempExitHint.transform.position = new Vector3 (0f, 1.8F, -5f);
					}else {
						LORVOTEC.Instance.YiJieSDK.Exit ();
					}
					
				}else {
					if (GlobalData.isTVMode) {
						ExitHint tempExitHint = exitHintPre.Spawn ();
						tempExitHint.transform.position = new Vector3 (0f, 1.8F, -5f);
					}else {
						LORVOTEC.Instance.CallExit ();
					}
				}
				
			}else {
				//游戏场景则切换到上一个场景
				BackBtnClick ();
			}
	    }
	}
