/*
 * Shows one floating message hint. SetMsg wraps the text, stores its line count and tints the
 * player's name. Enabling the object starts ShowMsg, which slides the hint in, holds it and slides
 * it back out before destroying it.
 */
using UnityEngine;
using System.Collections;

public class MsgHint : MonoBehaviour {

	TextMesh msgText;

	#region 提示文本所占的行数
	int _textLine;
	public int textLine {
		get {
			return _textLine;
		}
		set {
			_textLine = value;
		}
	}
	#endregion
	
	tk2dSprite BG;

	int lineWidth = 230;
	float duringTime = 2f;

	void Awake () {
		BG = transform.FindChild ("BG").GetComponent<tk2dSprite> ();
		msgText = transform.FindChild ("MsgText").GetComponent<TextMesh> ();
	}

	void OnEnable () {
		StartCoroutine ("ShowMsg");
	}

	#region 设置提示信息
	/// <summary>
	/// Util_zh.TextHandle returns the wrapped text at index 0 and its line count as a string at
	/// index 1; every occurrence of playerName is then wrapped in a color tag.
	/// </summary>
	public void SetMsg (string msgStr, string playerName) {
		string[] temp = Util_zh.TextHandle (msgText, msgStr, lineWidth);
		textLine = int.Parse (temp [1]);
		if (!string.IsNullOrEmpty (playerName) && temp [0].Contains (playerName)) {
			temp [0] = temp [0].Replace (playerName, "<color=#FF6347>" + playerName + "</color>");
		}
		msgText.text = temp [0];
	}
	#endregion

	#region 提示文本动效
	IEnumerator ShowMsg () {
		float distance = 3.6f;
		float time = 0.5f;
		
		// Waits one frame so the position the manager sets right after spawning is in place before
		// the relative move starts.
		yield return 1;
		
		Util_zh.DoTweenHandle (mITweenType.MoveAdd, DG.Tweening.Ease.OutExpo, time, Vector3.left * distance, gameObject, false, 0F, null);
		// The hold is counted from the start of the 0.5 s slide-in, so the hint stays about 2.5 s
		// before sliding back 3.6 units.
		yield return new WaitForSeconds (duringTime);
		Util_zh.DoTweenHandle (mITweenType.MoveAdd, DG.Tweening.Ease.OutExpo, time, Vector3.right * distance, gameObject, ReycleSelf);
	}
	#endregion
	
	//结束动效，销毁自身
	void ReycleSelf () {
		Object.Destroy (gameObject);
	}
}
