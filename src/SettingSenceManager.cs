/*
 * Settings screen: Awake loads music, sound, image quality and push-message preferences from
 * PlayerPrefs, and OnDestroy writes them back. Each property setter updates its backing field and
 * also redraws the matching widgets, so assigning a property keeps state and display in step.
 * Button handlers are subscribed in OnEnable and removed in OnDisable, and each one mostly just
 * flips or steps one of these properties. Slider movement changes a stored volume, through
 * SetSliderVolume, only while that channel is switched on. In TV mode the external-link buttons
 * and sliders are hidden and the rows are shifted.
 */
using UnityEngine;

public class SettingSenceManager : SceneModuleMove
{
	#region SdtingProperty
	private bool _isMusicOn;
	/// <summary>
	/// When music is on, the slider shows the stored volume and iTween fades the AudioSource up to
	/// it over 0.5 s after a 0.2 s delay. When music is off, the slider and the volume drop to 0 at
	/// once, but _musicVolume keeps its value, so switching back on restores the old level.
	/// </summary>
	public bool isMusicOn {
		get {
			return _isMusicOn;
		}
		set {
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
	private float _musicVolume;
	/// <summary>
	/// While music is off, this only stores the value, and the slider stays at 0. It never sets
	/// audio.volume itself.
	/// </summary>
	public float musicVolume {
		get {
			return _musicVolume;
		}
		set {
			_musicVolume = value;
			if( isMusicOn == true ){
				MusicSlider.Value = _musicVolume;
			}
		}
	}

	private bool _isSoundOn;
	/// <summary>
	/// Works like isMusicOn, but with no AudioSource: only the check mark, the slider parts and the
	/// slider value follow it.
	/// </summary>
	public bool isSoundOn {
		get {
			return _isSoundOn;
		}
		set {
			_isSoundOn = value;
			SoundCheckBtn.transform.FindChild("Check").renderer.enabled = _isSoundOn;
			SoundSlider.barUIItem.enabled = _isSoundOn;
			SoundSlider.thumbBtn.enabled = _isSoundOn;
			if(_isSoundOn){
				SoundSlider.Value = soundVolume;
			}else{
				SoundSlider.Value = 0;
			}
		}
	}

	private float _soundVolume;
	public float soundVolume {
		get {
			return _soundVolume;
		}
		set {
			_soundVolume = value;
			if( isSoundOn == true ){
				SoundSlider.Value = _soundVolume;
			}
		}
	}

	private bool _isEffectOn = true;
	/// <summary>
	/// Starts true, and every assignment is copied into GlobalData.isOpenTX.
	/// </summary>
	public bool isEffectOn {
		get {
			return _isEffectOn;
		}
		set {
			_isEffectOn = value;
			GlobalData.isOpenTX = _isEffectOn;
		}
	}

	public tk2dSprite qualitySprite;
	private int _imgQuality;
	/// <summary>
	/// Clamps to 1..3, so 0 becomes 1 and 5 becomes 3. At 1 the left button is disabled and its
	/// arrow uses arrow_0; at 3 the same happens to the right button. Effects are turned on only
	/// for quality 2 or 3.
	/// </summary>
	private int imgQuality {
		get {
			return _imgQuality;
		}
		set {
			if( value < 1 )
				value = 1;
			if( value > 3 )
				value = 3;
			_imgQuality = value;
			QualityLeftBtn.enabled = _imgQuality != 1;
			QualityRightBtn.enabled = _imgQuality != 3;
			qualitySprite.SetSprite("Level_"+_imgQuality);
			if( _imgQuality == 1 ){
				QualityLeftBtn.transform.FindChild("Arrow").GetComponent<tk2dSprite>().SetSprite("arrow_0");
			}else{
				QualityLeftBtn.transform.FindChild("Arrow").GetComponent<tk2dSprite>().SetSprite("arrow_1");
			}
			if( _imgQuality == 3 ){
				QualityRightBtn.transform.FindChild("Arrow").GetComponent<tk2dSprite>().SetSprite("arrow_0");
			}else{
				QualityRightBtn.transform.FindChild("Arrow").GetComponent<tk2dSprite>().SetSprite("arrow_1");
			}

			isEffectOn = imgQuality > 1;
		}
	}

	private bool _isPushMsg;
	/// <summary>
	/// Swaps the background, dot and text sprites and mirrors the dot's and text's x positions: on
	/// puts the dot at x 0.45, off puts it at x -0.45.
	/// </summary>
	public bool isPushMsg {
		get {
			return _isPushMsg;
		}
		set {
			_isPushMsg = value;
			if(isPushMsg)
			{
				PushMsgBtn.GetComponent<tk2dSprite>().SetSprite("msgBG_1");
				PushMsgBtn.transform.FindChild("DotSprite").localPosition = new Vector3(0.45f,0.03f,-0.01f);
				PushMsgBtn.transform.FindChild("DotSprite").GetComponent<tk2dSprite>().SetSprite("msgDot_1");
				PushMsgBtn.transform.FindChild("Text").localPosition = new Vector3(-0.1f,0f,-0.01f);
				PushMsgBtn.transform.FindChild("Text").GetComponent<tk2dSprite>().SetSprite("msgText_1");
			}
			else
			{
				PushMsgBtn.GetComponent<tk2dSprite>().SetSprite("msgBG_0");
				PushMsgBtn.transform.FindChild("DotSprite").localPosition = new Vector3(-0.45f,0.03f,-0.01f);
				PushMsgBtn.transform.FindChild("DotSprite").GetComponent<tk2dSprite>().SetSprite("msgDot_0");
				PushMsgBtn.transform.FindChild("Text").localPosition = new Vector3(0.1f,0f,-0.01f);
				PushMsgBtn.transform.FindChild("Text").GetComponent<tk2dSprite>().SetSprite("msgText_0");
			}
		}
	}
	#endregion
	public tk2dUIItem MusicCheckBtn,SoundCheckBtn;
	public tk2dUIScrollbar MusicSlider,SoundSlider;
	public tk2dUIItem QualityLeftBtn,QualityRightBtn;
	public tk2dUIItem PushMsgBtn;
	public tk2dUIItem LogOutBtn;
	public tk2dUIItem PrivacyPolicyBtn,ServiceAgreementBtn,AboutUsBtn,CallBackBtn,HelpBtn,TutorialBtn;
	public tk2dUIItem DeleteDataBtn;

	public tk2dUIItem AboutUsPanelBtn;
	public GameObject AboutUsPanel;
	/// <summary>
	/// AudioSource on the root object; it is also the iTween target used by the music fade and
	/// SwitchMusic.
	/// </summary>
	private AudioSource audio;
	void Awake()
	{
		instance = this;

		// Must be set before isMusicOn is assigned, because that setter writes to audio.
		audio = transform.root.GetComponent<AudioSource>();
		// Volumes are loaded before the on/off flags. _isMusicOn is still false here, so the
		// volume setters only store the values; the isMusicOn assignment below then pushes the
		// stored volume to the slider.
		musicVolume = PlayerPrefs.GetFloat("MusicVolume",0.5f);
		soundVolume = PlayerPrefs.GetFloat("SoundVolume",0.5f);

		// Stored as strings and parsed with bool.Parse; OnDestroy writes them with ToString,
		// giving "True" or "False".
		isMusicOn = bool.Parse(PlayerPrefs.GetString("MusicSetting","True"));
		isSoundOn = bool.Parse(PlayerPrefs.GetString("SoundSetting","True"));
		imgQuality = PlayerPrefs.GetInt("ImgQuality",3);
		isPushMsg = bool.Parse(PlayerPrefs.GetString("PushMsgSetting","True"));

		if(GlobalData.isTVMode)
		{
			PrivacyPolicyBtn.gameObject.SetActive(false);
			ServiceAgreementBtn.gameObject.SetActive(false);
			AboutUsBtn.gameObject.SetActive(false);
			CallBackBtn.gameObject.SetActive(false);
			HelpBtn.gameObject.SetActive(false);
			TutorialBtn.gameObject.SetActive(false);

			MusicSlider.gameObject.SetActive(false);
			SoundSlider.gameObject.SetActive(false);
			MusicCheckBtn.transform.parent.localPosition += Vector3.right*4.4f;
			SoundSlider.transform.parent.localPosition += Vector3.right*4.4f;
			MusicCheckBtn.transform.parent.FindChild("NameText").localPosition += Vector3.left*4.87f;
			SoundCheckBtn.transform.parent.FindChild("NameText").localPosition += Vector3.left*4.87f;
		}
	}
	#region Tools

	#endregion


	#region Event

	#endregion
	#region DataCallBack
	#endregion
	public static SettingSenceManager instance;

	/// <summary>
	/// Every subscription here has a matching removal in OnDisable, so disabling and re-enabling
	/// never attaches a handler twice.
	/// </summary>
	void OnEnable()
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
	void OnDisable()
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
	/// Saves the private volume fields rather than the slider values, so a channel that is switched
	/// off keeps its last real level.
	/// </summary>
	void OnDestroy()
	{
		PlayerPrefs.SetString("MusicSetting",isMusicOn.ToString());
		PlayerPrefs.SetString("SoundSetting",isSoundOn.ToString());
		PlayerPrefs.SetFloat("MusicVolume",_musicVolume);
		PlayerPrefs.SetFloat("SoundVolume",_soundVolume);
		PlayerPrefs.SetInt("ImgQuality",imgQuality);
		PlayerPrefs.SetString("PushMsgSetting",isPushMsg.ToString());
	}

	/// <summary>
	/// Ignores the slider of a channel that is off, so its zeroed slider cannot overwrite the
	/// stored volume. Only music changes the live AudioSource volume.
	/// </summary>
	private void SetSliderVolume(tk2dUIScrollbar slider)
	{
		if(slider == MusicSlider && isMusicOn)
		{
			_musicVolume = slider.Value;
			audio.volume = _musicVolume;
		}
		else if(slider == SoundSlider && isSoundOn)
		{
			_soundVolume = slider.Value;
		}
	}

	private void SwitchMusic()
	{
		// Stops any pending fade-in first, so it cannot raise the volume after music is switched
		// off, and the fade-in that switching on starts runs.
		iTween.Stop(audio.gameObject);
		isMusicOn = !isMusicOn;
	}
	private void SwitchSound()
	{
		isSoundOn = !isSoundOn;
	}
	/// <summary>
	/// Only steps the quality up or down; the setter does the range clamping and the arrow updates.
	/// </summary>
	private void SwitchQuality(tk2dUIItem btn)
	{
		if( btn == QualityLeftBtn ){
			imgQuality--;
		}else if( btn == QualityRightBtn ){
			imgQuality++;
		}
	}

	private void SwitchPushMsg()
	{
		isPushMsg = !isPushMsg;
	}

	/// <summary>
	/// Sends the logout request before loading the login scene.
	/// </summary>
	private void LogOutClick()
	{
		MonoSingleton<KBEMgr>.Instance.reqLogout();
		GlobalData.LoadLevel("LoginScene");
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
	/// Shared by two buttons: AboutUsBtn opens the panel and AboutUsPanelBtn closes it.
	/// </summary>
	private void AboutUsBtnClick(tk2dUIItem btn)
	{
		if(btn == AboutUsBtn)
		{
			AboutUsPanel.SetActive(true);
		}
		else if(btn == AboutUsPanelBtn)
		{
			AboutUsPanel.SetActive(false);
		}
	}

	private void CallBackBtnClick()
	{
		Debuger.Log("反馈");
		UIHintManager.instance.CreateHint("策划正在思考怎么给你们提供帮助 !");
	}

	private void HelpBtnClick()
	{
		UIHintManager.instance.CreateHint("策划正在思考怎么给你们提供帮助 !");
		Debuger.Log("帮助");
	}

	/// <summary>
	/// Game mode and map theme must be set before the level load, which goes through a loading
	/// scene to the game scene.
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
}
