/*
 * Turns one chat message into a wrapped, name-colored text bar. SetChar resolves a quick-chat code
 * into either a sprite or a preset phrase, adds the sender or private-target prefix, and wraps and
 * measures the text through Util_zh. It then places the quick image after the last text line and
 * sizes infoBtn's collider to the line count. The two click handlers later use the senderdbid,
 * mSenderName and chatType stored by the most recent SetChar call.
 */
using UnityEngine;

/// <summary>
/// 聊天内容显示UI
/// </summary>
public class ChatBar : MonoBehaviour 
{
    private ChatType chatType;
    /// <summary>
    /// Wrap width in the same units as the glyph widths Util_zh sums; SetChar sets it per state,
    /// and any other state keeps the previous value.
    /// </summary>
    private int lineWidth = 335;
    private string[] quickWordStr;
    private int quickImgNum;
    /// <summary>
    /// Starts as the DBID passed to SetChar, but for the local player's own messages with a
    /// positive target it becomes the local player's DBID; both click handlers read it.
    /// </summary>
    private long senderdbid;

    
    public TextMesh charText;
    public tk2dSprite quickChatSprite;
    public tk2dUIItem ChatBarBtn;
    public tk2dUIItem infoBtn;

    private string mSenderName;
    private string mTargetName;
    /// <summary>
    /// Float because image messages add fractional extra lines (1.5 or 0.8).
    /// </summary>
    private float lineNum = 1;
    private bool isImg = false;
    private ChatBarState mChatBarState;

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps exactly one handler per button across
	/// disable and enable cycles.
	/// </summary>
	void OnEnable () 
    {
        ChatBarBtn.OnClick += ChatBarClick;
        infoBtn.OnClick += InfoBtn_OnClick;

  	}
    void OnDisable()
    {
        ChatBarBtn.OnClick -= ChatBarClick;
        infoBtn.OnClick -= InfoBtn_OnClick;
    }

    /// <summary>
    /// 设置聊天内容
    /// </summary>
    /// <param name="senderName">发送者姓名</param>
    /// <param name="chatContent">聊天内容</param>
    /// <param name="chatBarType">聊天类型</param>
    /// <param name="targetDBID">目标角色ID</param>
    /// <param name="chatBarState">聊天框显示状态</param>
    /// <param name="receiverName">私聊的目标角色名称</param>
    public void SetChar(string senderName, string chatContent, ChatType chatBarType, long targetDBID, ChatBarState chatBarState = ChatBarState.Open, string receiverName = null)
    {
        quickWordStr = QuickChatControl.quickWordStr;
        quickImgNum = QuickChatControl.quickImgNum;

        mSenderName = senderName;
        mTargetName = receiverName;
        mChatBarState = chatBarState;
        isImg = false;
        // Hidden first so a bar that showed an image earlier shows none unless this message is a
        // valid image code.
        quickChatSprite.renderer.enabled = false;

        chatType = chatBarType;
        senderdbid = targetDBID;
        // Room also shrinks characterSize; Open and Close leave it as it was.
        if (mChatBarState == ChatBarState.Open)
        {
            lineWidth = 335;
        }
        else if (mChatBarState == ChatBarState.Close)
        {
            lineWidth = 127;
        }
        else if (mChatBarState == ChatBarState.Room)
        {
            charText.characterSize = 0.13f;
            lineWidth = 340;
        }

        // A code is a 5-character prefix plus a two-digit index, so ":/QI_03" shows sprite
        // "QImg_3" and empties the text. A non-numeric or out-of-range index leaves the message
        // unchanged.
        if (chatContent.Length >= 7)
        {
            string aa = chatContent.Substring(0, 5);
            if (aa == ":/QI_")
            {
                aa = chatContent.Substring(5, 2);
                int n;
                if (int.TryParse(aa, out n) && n >= 0 && n < quickImgNum)
                {
                    quickChatSprite.renderer.enabled = true;
                    quickChatSprite.SetSprite("QImg_" + n);

                    // isImg is reset at the start of each SetChar call, so only this message
                    // uses the image layout.
                    isImg = true;
                    chatContent = string.Empty;
                }
            }
            else if (aa == ":/QW_")
            {
                aa = chatContent.Substring(5, 2);
                int n;
                if (int.TryParse(aa, out n) && n >= 0 && n < quickWordStr.Length)
                {
                    // Every occurrence of the 7-character code is replaced, so ":/QW_01hi" becomes
                    // quickWordStr[1] + "hi".
                    chatContent = chatContent.Replace(chatContent.Substring(0, 7), quickWordStr[n]);
                }
            }
        }

        if (chatBarType == ChatType.isMe && targetDBID > 0)
        {
            senderdbid = KBEMgr.Instance.GetDBID();
        }
        // A receiver name gives the private-message form; otherwise "sender: content". Image
        // messages keep only this prefix because their content was emptied.
        if (null != mTargetName)
        {
            chatContent = "你对" + mTargetName + "说 : " + chatContent;
        }
        else
        {
            chatContent = senderName + ": " + chatContent;
        }

        // isImgNum is the bar width in local units for each state; the image is placed along the
        // last line in proportion to how much of that line is used.
        if (isImg)
        {
            int wordWidth = 30;

            float trans = 0.2f;
            float isImgNum = 0f;
            if (mChatBarState == ChatBarState.Open)
            {
                isImgNum = 3.4f;
                lineNum = Util_zh.TextOfLine(charText, chatContent, lineWidth) + 1.5f;
            }
            else if (mChatBarState == ChatBarState.Close)
            {
                isImgNum = 1.35f;
                lineNum = Util_zh.TextOfLine(charText, chatContent, lineWidth) + 1.5f;
            }
            else if (mChatBarState == ChatBarState.Room)
            {
                isImgNum = 4.05f;
                lineNum = Util_zh.TextOfLine(charText, chatContent, lineWidth) + 0.8f;
            }

            // Approximates the used width of the last line. Example: total 400, lineWidth 335 →
            // 65. Since 335 − 65 ≥ 30, posx = 3.4 × 65/335 + 0.2 ≈ 0.86. With less than 30 units
            // left, the image drops to a new line at posx 0.2.
            int lastWidth = Util_zh.TextOfWidth(charText, chatContent, lineWidth) % lineWidth;
            float posx = 0;
            if (lineWidth - lastWidth < wordWidth)
            {
                lineNum++;
                posx = trans;
            }
            else
            {
                posx = isImgNum * ((float)lastWidth / lineWidth) + trans;
            }

            // Each line moves the image down 0.19; lineNum 2.5 gives 0.36 − 0.475 = −0.115. Room
            // uses its own base and a 0.1 x offset.
            float posy = 0.36f - 0.19f * lineNum;
            quickChatSprite.transform.localPosition = new Vector3(posx, posy, -0.01f);
            if (mChatBarState == ChatBarState.Room)
            {
                posy = 0.2f - 0.19f * lineNum;
                quickChatSprite.transform.localPosition = new Vector3(posx + 0.1f, posy, -0.01f);
            }

        }
        else
        {
            lineNum = Util_zh.TextOfLine(charText, chatContent, lineWidth);
        }

        CheckCollider(lineNum);
        string aText = Util_zh.TextOfNewline(charText, chatContent, lineWidth);

        if (mSenderName != null)
        {
            aText = aText.Replace(mSenderName, "<color=#6dbcff>" + mSenderName + "</color>");
        }

        if (mTargetName != null)
        {
            aText = aText.Replace(mTargetName, "<color=#6dbcff>" + mTargetName + "</color>");
        }
        charText.text = aText;
    }

    /// <summary>
    /// 获得该聊天信息占有的行数
    /// </summary>
    /// <returns></returns>
    public float GetLine()
    {
        // Returns the value from the last SetChar call, or 1 if none has run.
        return lineNum;
    }


    void ChatBarClick()
    {
        // Only bars for other players open friend selection; the player's own messages do nothing
        // here.
        if (chatType == ChatType.isOtherPlayer)
        {
            FriendManager.TriggerSelectFriend(senderdbid, mSenderName);
        }
    }

    void InfoBtn_OnClick()
    {
        ShowPlayerInfoMgr.Instance.ReqPlayerInfo(senderdbid);
        UISoundMgr.instance.PlayerBtnSound();
    }

    /// <summary>
    /// The collider grows 0.22 per line and its center moves down 0.11 per extra line, so its top
    /// edge stays at 0.11. For num = 3: height 0.66, center −0.22. Room uses 0.33 and 0.165 the
    /// same way.
    /// </summary>
    void CheckCollider(float num)
    {
        infoBtn.transform.SetLocalX(-transform.localPosition.x);
        infoBtn.GetComponent<BoxCollider>().center = Vector3.down * (num - 1) * 0.11f;
        if (mChatBarState == ChatBarState.Open)
        {
            infoBtn.GetComponent<BoxCollider>().size = new Vector3(3.4f, 0.22f * num, 0);
        }
        else if (mChatBarState == ChatBarState.Close)
        {
            infoBtn.GetComponent<BoxCollider>().size = new Vector3(1.35f, 0.22f  * num, 0);
        }
        else if (mChatBarState == ChatBarState.Room)
        {
            infoBtn.GetComponent<BoxCollider>().size = new Vector3(4.7f, 0.33f * num, 0);
            infoBtn.GetComponent<BoxCollider>().center = Vector3.down * (num - 1) * 0.165f;
        }
    }
}
