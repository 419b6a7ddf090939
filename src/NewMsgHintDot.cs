/*
 * Shows or hides a hint dot by tweening its scale to one or zero according to a non-negative
 * message count.
 */
using UnityEngine;

public class NewMsgHintDot : MonoBehaviour
{
	int valueOfMsg = 0;

	public int ValueOfMsg
	{ 
		get { return valueOfMsg; } 
		set 
		{ 
			// Negative counts are clamped to 0, which hides the dot.
			if (value < 0)
				value = 0;
			
			valueOfMsg = value; 
			ShowHint(valueOfMsg > 0);
		} 
	}
	
	void ShowHint(bool isShow)
	{
		Util_zh.DoTweenKill(gameObject, false);
		
		if (isShow)
			Util_zh.DoTweenHandle(mITweenType.ScaleTo, DG.Tweening.Ease.Linear, 0.05f, Vector3.one, gameObject, false, 0, null);
		else
			Util_zh.DoTweenHandle(mITweenType.ScaleTo, DG.Tweening.Ease.Linear, 0.1f, Vector3.zero, gameObject, false, 0, null);
	}
}
