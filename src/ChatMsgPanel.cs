/*
 * Forwards chat button clicks to MainSceneManager, subscribing only while enabled, and exposes the
 * most recently awakened panel as a static instance.
 */
using UnityEngine;

public class ChatMsgPanel : MonoBehaviour 
{
	public tk2dUIItem ChatBtn;
	
	public static ChatMsgPanel instance;
	void Awake()
	{
		instance = this;
	}
	void OnEnable()
	{
		ChatBtn.OnClick += ChatBtnClick;
	}
	
	void OnDisable()
	{
		ChatBtn.OnClick -= ChatBtnClick;
	}
	
	private void ChatBtnClick()
	{
		MainSceneManager.instance.ChatBtnClick();
	}
}
