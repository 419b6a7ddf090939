/*
 * Plays one-shot UI sounds through a single AudioSource. Each named method passes its clip to
 * PlaySound, which checks the sound setting and volume on every call.
 */
using UnityEngine;

public class UISoundMgr : MonoBehaviour {

	public AudioSource audioSrc;
	//按钮音效
	public AudioClip btnClip;
	//升级音效
	public AudioClip upGradeClip;
	//新情况音效
	public AudioClip newHintClip;
	//宠物孵化
	public AudioClip petHatchClip;
	//领取奖励
	public AudioClip getAwardClip;
	//开铜宝箱
	public AudioClip openBoxTongClip;
	//开金宝箱
	public AudioClip openBoxJinClip;
	//购买物品
	public AudioClip buyThingsClip;
	//匹配房间
	public AudioClip MatchSuccessClip;

	public static UISoundMgr instance;

	void Awake () {
		instance = this;
	}
	
	void Start () {
	}

	//播放音效
	public void PlaySound (AudioClip clip) {
		// The setting is read on each call, so toggling sound takes effect on the next play.
		// PlayOneShot lets clips overlap on the one source, scaled by soundVolume.
		if (SettingSceneManager.instance.isSoundOn) {
			audioSrc.PlayOneShot (clip, SettingSceneManager.instance.soundVolume);
		}
	}

	//播放点击按钮音效
	public void PlayerBtnSound () {
		PlaySound (btnClip);
	}

	//播放升级音效
	public void PlayerUpGradeSound () {
		PlaySound (upGradeClip);
	}

	//播放新提示音效
	public void PlayNewHintSound () {
		PlaySound (newHintClip);
	}

	//播放宠物孵化音效
	public void PlayPetHatchSound () {
		PlaySound (petHatchClip);
	}

	//播放领取奖励音效
	public void PlayGetAwardSound () {
		PlaySound (getAwardClip);
	}

	//播放开铜宝箱音效
	public void PlayBoxTongSound () {
		PlaySound (openBoxTongClip);
	}
	
	//播放开金宝箱音效
	public void PlayBoxJinSound () {
		PlaySound (openBoxJinClip);
	}

	public void PlayBuyThingsSound () {
		PlaySound (buyThingsClip);
	}

	public void PlayMatchSuccessSound () {
		PlaySound (MatchSuccessClip);
	}
}
