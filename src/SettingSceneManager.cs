/*
 * Runs the settings screen. Awake loads the music, sound, image quality and push-message choices
 * from PlayerPrefs into properties whose setters update check marks, sliders, arrows and sprites.
 * OnDestroy writes them back. Button handlers hooked in OnEnable flip these properties or leave
 * for the login or tutorial scene. The music properties also drive the root AudioSource, and image
 * quality sets the global effects flag.
 */
using UnityEngine; 
using Debugger = Debuger;

public class SettingSceneManager : SceneModuleMove
{
	#region Fields
	#region Public Fields
	
	/// <summary>
	/// 获取或设置背景音乐开关
	/// </summary>
	public bool isMusicOn
	{
		get
		{
			return _isMusicOn;
		}
		// Turning on restores the slider to the kept volume and fades the audio to it over 0.5 s
		// after a 0.2 s delay. Turning off zeroes the slider and audio at once but keeps
		// _musicVolume, so the next switch-on restores it.
		set
		{
			_isMusicOn = value;
			MusicCheckBtn.transform.FindChild("Check").renderer.enabled = _isMusicOn;
			MusicSlider.barUIItem.enabled = _isMusicOn;
			MusicSlider.thumbBtn.enabled = _isMusicOn;
			
			if(_isMusicOn)
			{
				MusicSlider.Value = musicVolume;
				iTween.AudioTo(audio.gameObject,iTween.Hash("volume",musicVolume,"time",0.5f,"delay",0.2f));
			}
			else
			{
				MusicSlider.Value = 0;
				audio.volume = 0;
			}
		}
	}
	/// <summary>
	/// 获取或设置背景音乐大小
	/// </summary>
	public float musicVolume
	{
		get
		{
			return _musicVolume;
		}
		// The slider follows the new value only while music is on; while it is off the slider
		// stays at zero.
		set
		{
			_musicVolume = value;
			if(isMusicOn)
			{
				MusicSlider.Value = _musicVolume;
			}
		}
	}
	/// <summary>
	/// 获取或设置音效开关
	/// </summary>
	public bool isSoundOn
	{
		get
		{
			return _isSoundOn;
		}
		// Works like isMusicOn but touches no AudioSource; only the slider and the kept volume are
		// affected.
		set
		{
			_isSoundOn = value;
			SoundCheckBtn.transform.FindChild("Check").renderer.enabled = _isSoundOn;
			SoundSlider.barUIItem.enabled = _isSoundOn;
			SoundSlider.thumbBtn.enabled = _isSoundOn;
			if(_isSoundOn)
			{
				SoundSlider.Value = soundVolume;
			}
			else
			{
				SoundSlider.Value = 0;
			}
		}
	}
	/// <summary>
	/// 获取或设置音效大小
	/// </summary>
	public float soundVolume
	{
		get
		{
			return _soundVolume;
		}
		set
		{
			_soundVolume = value;
			if(isSoundOn)
			{
				SoundSlider.Value = _soundVolume;
			}
		}
	}
	/// <summary>
	/// 获取或设置图像质量 1，2，3，越大品质越高
	/// </summary>
	private int imgQuality
	{
		get
		{
			return _imgQuality;
		}
		// Clamped to 1..3, e.g. 0 becomes 1 and 4 becomes 3. The arrow at an end of the range is
		// disabled and shown greyed. Quality above 1 turns effects on, and quality 1 turns them
		// off.
		set
		{
			if (value < 1)
			{
				value = 1;
			}
			if (value > 3)
			{
				value = 3;
			}
			_imgQuality = value;
			QualityLeftBtn.enabled = (_imgQuality == 1 ? false : true);
			QualityRightBtn.enabled = (_imgQuality == 3 ? false : true);
			qualitySprite.SetSprite("Level_" + _imgQuality);
			if(_imgQuality == 1)
			{
				QualityLeftBtn.transform.FindChild("Arrow").GetComponent<tk2dSprite>().SetSprite("arrow_0");
			}
			else
			{
				QualityLeftBtn.transform.FindChild("Arrow").GetComponent<tk2dSprite>().SetSprite("arrow_1");
			}
			
			if(_imgQuality == 3)
			{
				QualityRightBtn.transform.FindChild("Arrow").GetComponent<tk2dSprite>().SetSprite("arrow_0");
			}
			else
			{
				QualityRightBtn.transform.FindChild("Arrow").GetComponent<tk2dSprite>().SetSprite("arrow_1");
			}
			
			isEffectOn = imgQuality > 1;
		}
	}
	/// <summary>
	/// 获取或设置消息推送开关
	/// </summary>
	public bool isPushMsg
	{
		get
		{
			return _isPushMsg;
		}
		// The dot slides to x 0.65 when on and -0.65 when off; the sprites are picked by their _1
		// or _0 suffix.
		set
		{
			_isPushMsg = value;
			if (isPushMsg)
			{
				PushMsgBtn.GetComponent<tk2dSprite>().SetSprite("msgBG_1");
				PushMsgBtn.transform.FindChild("DotSprite").localPosition = new Vector3(0.65f,0f,-0.01f);
				PushMsgBtn.transform.FindChild("DotSprite").GetComponent<tk2dSprite>().SetSprite("msgDot_1");
				PushMsgBtn.transform.FindChild("Text").GetComponent<tk2dSprite>().SetSprite("msgText_1");
			}
			else
			{
				PushMsgBtn.GetComponent<tk2dSprite>().SetSprite("msgBG_0");
				PushMsgBtn.transform.FindChild("DotSprite").localPosition = new Vector3(-0.65f,0f,-0.01f);
				PushMsgBtn.transform.FindChild("DotSprite").GetComponent<tk2dSprite>().SetSprite("msgDot_0");
				PushMsgBtn.transform.FindChild("Text").GetComponent<tk2dSprite>().SetSprite("msgText_0");
			}
		}
	}
	/// <summary>
	/// 获得或设置特效开关
	/// </summary>
	public bool isEffectOn
	{
		get
		{
			return _isEffectOn;
		}
		set
		{
			_isEffectOn = value;
			//这里读写了全局变量GlobalData中的字段
			GlobalData.isOpenTX = _isEffectOn;
		}
	}
	public tk2dSprite qualitySprite;
	public tk2dUIItem MusicCheckBtn;
	public tk2dUIItem SoundCheckBtn;
	public tk2dUIScrollbar MusicSlider;
	public tk2dUIScrollbar SoundSlider;
	public tk2dUIItem QualityLeftBtn;
	public tk2dUIItem QualityRightBtn;
	public tk2dUIItem PushMsgBtn;
	public tk2dUIItem LogOutBtn;
	public tk2dUIItem PrivacyPolicyBtn;
	public tk2dUIItem ServiceAgreementBtn;
	public tk2dUIItem AboutUsBtn;
	public tk2dUIItem CallBackBtn;
	public tk2dUIItem HelpBtn;
	public tk2dUIItem TutorialBtn;
	public tk2dUIItem DeleteDataBtn;
	
	public tk2dUIItem AboutUsPanelBtn;
	public GameObject AboutUsPanel;
	
	public static SettingSceneManager instance;
	#endregion
	#region Private Fields
	private bool _isMusicOn;
	private float _musicVolume;
	private bool _isSoundOn;
	private float _soundVolume;
	private int _imgQuality;
	private bool _isPushMsg;
	/// <summary>
	/// Starts true, but the imgQuality assignment in Awake overwrites it.
	/// </summary>
	private bool _isEffectOn = true;
	private AudioSource audio;
	#endregion
	#endregion
	#region Methods
	#region Unity Methods
	private void Awake()
	{
		instance = this;
		
		audio = transform.root.GetComponent<AudioSource>();
		
		// Volumes are loaded before the switches, because the switch setters copy the kept volume
		// into the sliders. Until then, the volume setters leave the sliders alone since the
		// switches still read false.
		musicVolume = PlayerPrefs.GetFloat("MusicVolume",0.5f);
		soundVolume = PlayerPrefs.GetFloat("SoundVolume",0.5f);
		// OnDestroy saves booleans with bool.ToString, and bool.Parse reads them back here.
		isMusicOn = bool.Parse(PlayerPrefs.GetString("MusicSetting", "True"));
		isSoundOn = bool.Parse(PlayerPrefs.GetString("SoundSetting", "True"));
		imgQuality = PlayerPrefs.GetInt("ImgQuality", 3);
		isPushMsg = bool.Parse(PlayerPrefs.GetString("PushMsgSetting", "True"));
		
		//当前场景是TV模式时
		if(GlobalData.isTVMode)
		{
			PrivacyPolicyBtn.gameObject.SetActive(false);
			ServiceAgreementBtn.gameObject.SetActive(false);
			AboutUsBtn.gameObject.SetActive(false);
			CallBackBtn.gameObject.SetActive(false);
			HelpBtn.gameObject.SetActive(false);
			TutorialBtn.gameObject.SetActive(false);
		}
	}
	
	private void OnEnable()
	{
		MusicCheckBtn.OnClick += SwitchMusic;
		SoundCheckBtn.OnClick += SwitchSound;
		QualityLeftBtn.OnClickUIItem += SwitchQuality;
		QualityRightBtn.OnClickUIItem += SwitchQuality;
		PushMsgBtn.OnClick += SwitchPushMsg;
		LogOutBtn.OnClick += LogOutClick;
		PrivacyPolicyBtn.OnClick += PrivacyPolicyClick;
		ServiceAgreementBtn.OnClick += ServiceAgreementClick;
		AboutUsBtn.OnClickUIItem += AboutUsBtnClick;
		CallBackBtn.OnClick += CallBackBtnClick;
		HelpBtn.OnClick += HelpBtnClick;
		TutorialBtn.OnClick += TutorialBtnClick;
		DeleteDataBtn.OnClick += DeleteData;
		AboutUsPanelBtn.OnClickUIItem += AboutUsBtnClick;
	}
	
	private void OnDisable()
	{
		MusicCheckBtn.OnClick -= SwitchMusic;
		SoundCheckBtn.OnClick -= SwitchSound;
		QualityLeftBtn.OnClickUIItem -= SwitchQuality;
		QualityRightBtn.OnClickUIItem -= SwitchQuality;
		PushMsgBtn.OnClick -= SwitchPushMsg;
		LogOutBtn.OnClick -= LogOutClick;
		PrivacyPolicyBtn.OnClick -= PrivacyPolicyClick;
		ServiceAgreementBtn.OnClick -= ServiceAgreementClick;
		AboutUsBtn.OnClickUIItem -= AboutUsBtnClick;
		CallBackBtn.OnClick -= CallBackBtnClick;
		HelpBtn.OnClick -= HelpBtnClick;
		TutorialBtn.OnClick -= TutorialBtnClick;
		DeleteDataBtn.OnClick -= DeleteData;
		AboutUsPanelBtn.OnClickUIItem -= AboutUsBtnClick;
	}
	
	/// <summary>
	/// Settings are saved only when this object is destroyed. The saved volumes are the kept
	/// _musicVolume and _soundVolume, not the slider values.
	/// </summary>
	private void OnDestroy()
	{
		PlayerPrefs.SetString("MusicSetting", isMusicOn.ToString());
		PlayerPrefs.SetString("SoundSetting", isSoundOn.ToString());
		PlayerPrefs.SetFloat("MusicVolume",_musicVolume);
		PlayerPrefs.SetFloat("SoundVolume",_soundVolume);
		PlayerPrefs.SetInt("ImgQuality", imgQuality);
		PlayerPrefs.SetString("PushMsgSetting", isPushMsg.ToString());
	}
	#endregion
	#region Private Methods

	/// <summary>
	/// A volume is recorded only while its switch is on, so the slider forced to zero on switch-off
	/// never overwrites the kept volume. Only music sets the AudioSource volume directly.
	/// </summary>
	private void SetSliderVolume(tk2dUIScrollbar slider)
	{
		//如果音乐开关为On，设置音乐大小
		if(slider == MusicSlider && isMusicOn)
		{
			_musicVolume = slider.Value;
			audio.volume = _musicVolume;
		}
		//如果声音开关为On，设置声音大小
		else if(slider == SoundSlider && isSoundOn)
		{
			_soundVolume = slider.Value;
		}
	}

	/// <summary>
	/// Stops any running fade first, so a fade started by an earlier switch-on cannot keep raising
	/// the volume after switching off.
	/// </summary>
	private void SwitchMusic()
	{
		iTween.Stop(audio.gameObject);
		isMusicOn = !isMusicOn;
	}

	private void SwitchSound()
	{
		isSoundOn = !isSoundOn;
	}

	/// <summary>
	/// Both arrows share this handler. The imgQuality setter clamps, so extra clicks at either end
	/// change nothing.
	/// </summary>
	private void SwitchQuality(tk2dUIItem btn)
	{
		if(btn == QualityLeftBtn)
		{
			imgQuality--;
		}
		else if(btn == QualityRightBtn)
		{
			imgQuality++;
		}
	}

	private void SwitchPushMsg()
	{
		isPushMsg = !isPushMsg;
	}

	/// <summary>
	/// Sends the logout request, then loads the login scene.
	/// </summary>
	private void LogOutClick()
	{
		//退出登录后的操作
		KBEMgr.Instance.reqLogout();
		GlobalData.LoadLevel("LoginScene",null);
	}

	private void PrivacyPolicyClick()
	{
		Application.OpenURL("http://www.game-studio.example/service/policy.html");
	}

	private void ServiceAgreementClick()
	{
		Application.OpenURL("http://www.game-studio.example/service/userAgreement.html");
	}
	
	/// <summary>
	/// Shared by two buttons: the About button opens the panel and the panel's own button closes
	/// it.
	/// </summary>
	private void AboutUsBtnClick(tk2dUIItem btn)
	{
		if(btn==AboutUsBtn) AboutUsPanel.SetActive(true);
		else if(btn==AboutUsPanelBtn) AboutUsPanel.SetActive(false);
	}
	
	private void CallBackBtnClick()
	{
		Debugger.Log("反馈");
		UIHintManager.instance.CreateHint("策划正在思考怎么给你们提供帮助 !");
	}
	
	private void HelpBtnClick()
	{
		UIHintManager.instance.CreateHint("策划正在思考怎么给你们提供帮助 !");
		Debugger.Log("帮助");
	}
	
	/// <summary>
	/// Sets the global game mode and map theme, then loads the loading scene with GameScene as its
	/// second argument.
	/// </summary>
	private void TutorialBtnClick()
	{
		GlobalData.gameModeType = GameModeType.Guide;
		GlobalData.mapTheme = MapTheme.Night;
		GlobalData.LoadLevel("PVELoadingScene","GameScene");
	}
	
	private void DeleteData()
	{
		LoadingSaveData.GetInstance().Delete();
	}
	#endregion
	#endregion

}
