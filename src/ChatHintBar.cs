/*
 * Renders one chat line into a TextMesh. SetChar picks a bracketed channel tag from the chat type
 * and expands quick-chat codes made by QuickChatControl. A quick image code shows a sprite beside
 * the header; any other text is wrapped by FormatChatStr. The tag is colored only after layout, so
 * the wrapper and width measurement see the plain tag. textLineNum holds the resulting line count.
 */
using UnityEngine;

public class ChatHintBar : MonoBehaviour
{
	public ChatType chatType;

	public string[] quickWordStr;
	private string headStr;
	private int quickImgNum;
	
	public TextMesh charText;
	public int textLineNum;
	/// <summary>
	/// Wrap width passed to Util_zh, and also the divisor that maps the header width onto the
	/// sprite's x offset.
	/// </summary>
	int lineWidth = 425;

	private string playerName;

	public tk2dSprite quickChatSprite;
	
	public void SetChar(string targetName, string chatContent, ChatType chatBarType)
	{
		quickWordStr = QuickChatControl.quickWordStr;
		quickImgNum = QuickChatControl.quickImgNum;
		
		chatType = chatBarType;
		playerName = targetName;
		
		// If chatBarType matches none of the three types, headStr keeps the value left from the
		// previous call.
		if(chatBarType == ChatType.FrdChat)
		{
			headStr = "[私聊] ";
		}
		else if(chatBarType == ChatType.RomChat)
		{
			headStr = "[房间] ";
		}
		else if(chatBarType == ChatType.WrdChat)
		{
			headStr = "[世界] ";
		}
		
		// Quick codes are 7 characters: a 5-character prefix plus a two-digit index, e.g.
		// ":/QI_07" selects image 7.
		if(chatContent.Length >= 7)
		{
			string str = chatContent.Substring(0,5);
			if(str == ":/QI_")
			{
				str = chatContent.Substring(5,2);
				int chatIndex;
				if(int.TryParse(str, out chatIndex) && chatIndex >=0 && chatIndex < quickImgNum)
				{
					quickChatSprite.renderer.enabled = true;
					quickChatSprite.SetSprite("QImg_"+chatIndex);
					
					// Header width modulo lineWidth gives its extent on the last wrapped line,
					// which is where the image is placed.
					int headWidth = (Util_zh.TextOfWidth(charText,headStr + targetName + ": ",lineWidth) % lineWidth);
					
					textLineNum = 2;
					
					if(chatType == ChatType.FrdChat)
					{
						headStr = "<color=#FF66FF>" + headStr + "</color>" ;
					}
					else if(chatType == ChatType.RomChat)
					{
						headStr = "<color=#00CCFF>" + headStr + "</color>";
					}
					else if(chatType == ChatType.WrdChat)
					{
						headStr = "<color=#FFC266>" + headStr + "</color>" ;
					}
					
					charText.text = "\n" + headStr + targetName + ": ";

					float width = 0.2f;
					float height = 2.25f * 2f;
					// Example: headWidth 212 gives 4.5 * 212/425 + 0.2 ≈ 2.44, so the sprite's x
					// becomes 2.44 - 2.25 ≈ 0.19.
					float charWidth = height * ((float)headWidth/(float)lineWidth) + width;
					
					quickChatSprite.transform.localPosition = new Vector3(charWidth - height/2f, -0.3f, -0.01f);
					return;
				}
			}
			else if(str == ":/QW_")
			{
				str = chatContent.Substring(5,2);
				int index;
				
				if(int.TryParse(str, out index) && index >=0 && index < quickWordStr.Length)
				{
					// Replace swaps every occurrence of the 7-character code for the phrase; a
					// code that fails to parse or is out of range is shown as typed.
					chatContent = chatContent.Replace(chatContent.Substring(0,7), quickWordStr[index]);
				}
			}
		}
		
		chatContent= headStr + targetName + ": " + chatContent;
		FormatChatStr(chatContent);
	}

	void FormatChatStr(string formatStr)
	{
		// Slot 0 holds the wrapped text and slot 1 the line count as a string, which int.Parse
		// turns into textLineNum.
		string[] strArr = Util_zh.TextHandle(charText, formatStr, lineWidth);
		formatStr = strArr[0];
		textLineNum = int.Parse(strArr[1]);
		
		if(chatType == ChatType.FrdChat)
		{
			formatStr = formatStr.Replace(headStr, "<color=#FF66FF>" + headStr + "</color>");
		}
		else if(chatType == ChatType.RomChat)
		{
			formatStr = formatStr.Replace(headStr, "<color=#00CCFF>" + headStr + "</color>");
		}
		else if(chatType == ChatType.WrdChat)
		{
			formatStr = formatStr.Replace(headStr, "<color=#FFC266>" + headStr + "</color>");
		}
		
		charText.text = formatStr;
	}
}
