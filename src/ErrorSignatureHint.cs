/*
 * Wires two buttons: one opens the download address held by LoginSystem, and the other quits the
 * application.
 */
using UnityEngine;

public class ErrorSignatureHint : MonoBehaviour
{
	public tk2dUIItem downloadBtn;
	public tk2dUIItem giveUpBtn;
	
	void OnEnable()
	{
		downloadBtn.OnClick += DownloadBtnClick;
		giveUpBtn.OnClick += GiveUpBtnClick;
	}
	
	void OnDisable()
	{
		downloadBtn.OnClick -= DownloadBtnClick;
		giveUpBtn.OnClick -= GiveUpBtnClick;
	}
	
	void DownloadBtnClick()
	{
		// With no address set, the click does nothing.
		if(LoginSystem.downloadURL != null){
			Application.OpenURL(LoginSystem.downloadURL);
		}
	}
	
	void GiveUpBtnClick()
	{
		Application.Quit();
	}
}
