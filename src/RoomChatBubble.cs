/*
 * Shows one chat bubble: JudgeStr decodes the message, the background is sized from the resulting
 * line count and width, and ShowBubble pops the bubble open, holds it for two seconds, fades it
 * and destroys the object. Messages that start with a quick-word, quick-image or poke code become
 * text, an icon or a poke animation. Any other message is wrapped by FormatChatStr.
 */
using UnityEngine;
using System.Collections;

public class RoomChatBubble:MonoBehaviour {

	public tk2dSlicedSprite BG ;
	public TextMesh bubbleText ;
	public tk2dSprite QImg ;
	
	Vector2 BGDimensions = new Vector2 (200 , 40) ;
	float textLineNum = 1 ;
	int lineWidth = 140 ;
	int bubbleTextWidth ;

	public void SetBubble(string chatStr)
	{
		BG.renderer.sortingOrder = 5 ;
		bubbleText.renderer.sortingOrder = 6 ;
		QImg.renderer.sortingOrder = 6 ;

		JudgeStr(chatStr) ;
		
		// Height is 27 per line plus 13, so one line gives 40, two give 67 and an image at 1.5
		// gives 53.5. Width is recomputed only below two lines, as 10 per character plus 40, so 6
		// gives 100; otherwise the previous width stays.
		BGDimensions.y = textLineNum * 27f + 13f ;
		if( textLineNum < 2){ BGDimensions.x = bubbleTextWidth * 10+ 40 ; }
		BG.dimensions = BGDimensions ;

		StartCoroutine("ShowBubble");
	}

	void JudgeStr(string chatContent)
	{
		string[] quickedImgStr = QuickChatControl.quickWordStr ;
		int quickImgNum = QuickChatControl.quickImgNum ;

		// Codes are a five-character prefix followed by digits; for :/QW_03 the first seven
		// characters are replaced by quickWordStr[3] and the rest of the message is kept.
		if(chatContent.Length >= 7)
		{
			string tempStr = chatContent.Substring(0 , 5) ;
			if( tempStr == ":/QW_")
			{
				tempStr = chatContent.Substring(5 , 2) ;
				int wordIndex = int.Parse(tempStr) ;

				if(wordIndex >= 0 && wordIndex < quickedImgStr.Length )
				{
					chatContent = chatContent.Replace(chatContent.Substring(0 , 7) , quickedImgStr[wordIndex]) ;
					FormatChatStr(chatContent) ;
				}
				else{ FormatChatStr(chatContent); }
				
			}else if(tempStr == ":/QI_")
			{
				tempStr = chatContent.Substring(5 , 2) ;
				int imgIndex = int.Parse(tempStr) ;

				if(imgIndex >= 0 && imgIndex < quickImgNum)
				{
					QImg.renderer.enabled = true ;
					QImg.SetSprite("QImg_"+imgIndex);

					textLineNum = 1.5f ;

					bubbleTextWidth = 6 ;
				}
				
			}else if(tempStr == ":/CC_")
			{
				// A poke code carries single digits for receiver, animation and tap area, as built
				// by RoomControl.TriggerCharacterClick; only receivers 0 to 3 and animations 0 to
				// 8 are accepted.
				int receiveIndex = int.Parse(chatContent.Substring(5 , 1)) ;
				int piMaN = int.Parse(chatContent.Substring(6 , 1)) ;
				int tapArea = int.Parse(chatContent.Substring(7 , 1)) ;

				if(receiveIndex >= 0 && receiveIndex < 4 && piMaN >= 0 && piMaN < 9 )
				{

					QImg.renderer.enabled = true ;
					QImg.scale = Vector3.one ;

					QImg.transform.localPosition = new Vector3(-0.34f, -0.16f , QImg.transform.localPosition.z);

					QImg.SetSprite("QImg_"+20);

					bubbleTextWidth = 6 ;

					RoomControl.instance.ReceiveCharacterClick(receiveIndex , piMaN , tapArea) ;

					chatContent = chatContent.Replace(chatContent.Substring(0 , 8) , "    <color=#FF6347>[戳一下]</color>\n"+RoomPlayerManager.instance.GetRoomPlayerName(receiveIndex)) ;
					bubbleText.text = chatContent;
					textLineNum = 2 ;

				}
				
			}else{
				FormatChatStr(chatContent) ;
			}
		}else
		{
			FormatChatStr(chatContent) ;
		}
	}

	void FormatChatStr(string formatStr)
	{
		// The returned array holds the text, the line count and the width as strings, in that
		// order, and the two counts feed the sizing in SetBubble.
		string[] textArr = Util_zh.TextHandle(bubbleText , formatStr ,lineWidth ) ;

		bubbleText.text = textArr[0] ;
		textLineNum = int.Parse(textArr[1]) ;
		bubbleTextWidth = int.Parse(textArr[2]) ;
	}

	IEnumerator ShowBubble()
	{
		Util_zh.DoTweenHandle(mITweenType.ScaleTo , DG.Tweening.Ease.Linear , 0.1f , new Vector3(transform.localScale.x , 1 ,transform.localScale.z) , gameObject) ;

		// The 0.15 second fades and the delayed Destroy start together, so the object is removed
		// as the fade ends.
		yield return new WaitForSeconds(2);

		Util_zh.AlphaTo(BG.gameObject , BG.color.a , 0 , 0.15f ,null) ;
		Util_zh.AlphaTo(QImg.gameObject , QImg.color.a , 0 , 0.15f ,null) ;
		Util_zh.AlphaTo(bubbleText.gameObject , bubbleText.color.a , 0 , 0.15f ,null) ;

		Destroy(gameObject , 0.15f);
	}
}
