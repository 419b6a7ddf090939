/*
 * Spawns pooled text hints under this object. HintStrHandle wraps only the most recently created
 * hint, so it must be called after CreateHint.
 */
using UnityEngine;

public class UIHintManager : MonoBehaviour {

	public UIHint hintPrefab;

	UIHint tempHint;

	public static UIHintManager instance;

	void Awake () {
		instance = this;
		hintPrefab.CreatePool ();
	}

	//创建提示信息
	public void CreateHint (string hintStr) {
		// The default position is (0, 0, -5) in world space.
		CreateHint (hintStr, Vector3.back * 5, Space.World);
	}
	
	//设置提示信息显示文本和显示座标
	public void CreateHint (string hintStr, Vector3 pos, Space space = Space.World) {

		tempHint = hintPrefab.Spawn ();
		tempHint.transform.SetParent (transform);
		tempHint.hintStr = hintStr;
		tempHint.SetPos (pos, space);	
	}

	public void HintStrHandle (int lineWidth) {
		tempHint.StrHanle (lineWidth);
	}
}
