/*
 * Floating text hint reused from a pool. Enabling or repositioning it restarts Move, which
 * restores full color, waits 1.5 s, then drifts up 4 units over 1 s while HideText fades it. Move
 * then stops both and recycles the object.
 */
using UnityEngine;
using System.Collections;

public class UIHint : MonoBehaviour {

	string _hintStr;
	public string hintStr {
		get {
			return _hintStr;
		}
		set {
			_hintStr = value;
			hintText.text = _hintStr;
		}
	}
	EasyFontTextMesh hintText;

	float time = 1F;
	float waitTime = 1.5f;
	
	// Text颜色渐变参数
	Vector4 startColor1, startColor2, startColor3;
	Vector4 endColor1, endColor2, endColor3;

	/// <summary>
	/// End colors are copies of the starting ones with alpha 0, so the fade changes only
	/// transparency.
	/// </summary>
	void Awake () {

		hintText = GetComponent<EasyFontTextMesh>();
		startColor1 = hintText.FontColorTop;
		startColor2 = hintText.FontColorBottom;
		startColor3 = hintText.OutlineColor;
		endColor1 = startColor1;
		endColor2 = startColor2;
		endColor3 = startColor3;
		endColor1.w = 0;
		endColor2.w = 0;
		endColor3.w = 0;
	}

	void OnEnable () {
		// Both coroutines are stopped before restarting, so a reused or moved hint does not run
		// two copies of Move at once.
		StopCoroutine ("Move");
		StopCoroutine ("HideText");
		StartCoroutine ("Move");
	}

	//设置提示信息的位置
	public void SetPos (Vector3 pos, Space space) {
		if (space == Space.World) {
			transform.position = pos;
		}else {
			transform.localPosition = pos;
		}
		
		StopCoroutine ("Move");
		StopCoroutine ("HideText");
		StartCoroutine ("Move");
	}

	//提示文本自动换行
	public void StrHanle (int lineWidth) {
		hintStr = Util_zh.TextOfNewline (hintText, hintStr, lineWidth);
		hintText.text = hintStr;
	}

	IEnumerator Move () {

		// Colors are reset here because a recycled hint may still hold the faded values.
		hintText.FontColorTop = startColor1;
		hintText.FontColorBottom = startColor2;
		hintText.OutlineColor = startColor3;

		yield return new WaitForSeconds (waitTime);

		Util_zh.DoTweenHandle (mITweenType.MoveAdd, DG.Tweening.Ease.Linear, time, Vector3.up * 4F, gameObject, 
		                       true, 0f, null);
		StartCoroutine ("HideText");

		yield return new WaitForSeconds (time);

		DG.Tweening.DOTween.Kill (gameObject);
		StopCoroutine ("HideText");

		this.Recycle ();
	}

	//使提示本身逐渐消失
	IEnumerator HideText () {
		// Twenty-one steps of 0.05 take t from 0 to 1 at one step per frame, so the fade ends
		// after 21 frames whatever the frame rate.
		for (int i = 0; i < 21; i ++) {
			hintText.FontColorTop = Vector4.Lerp(startColor1, endColor1, i * 0.05f);
			hintText.FontColorBottom = Vector4.Lerp(startColor2, endColor2, i * 0.05f);
			hintText.OutlineColor = Vector4.Lerp(startColor3, endColor3, i * 0.05f);
			yield return 1;
		}
	}
}
