/*
 * Pooled click effect: each enable resets scale and alpha, then over 0.4 s grows the sprite to
 * full scale while fading it to clear, recycling itself when the scale tween ends.
 */
using UnityEngine;

public class ClickRing : MonoBehaviour {
	private tk2dSprite sprite;
	private static Vector3 initScale = Vector3.one*0.15f;
	private static Color initColor = new Color(1,1,1,0.4f);
	private static Vector3 endScale = Vector3.one;
	void Awake(){
		sprite = this.GetComponent<tk2dSprite>();
	}
	void OnEnable () {
		transform.localScale = initScale;
		sprite.color = initColor;
		Util_zh.DoTweenHandle(mITweenType.ScaleTo, DG.Tweening.Ease.Linear, 0.4f, endScale, gameObject, Hide);
		Util_zh.AlphaTo(sprite.gameObject, initColor.a, 0, 0.4f, null);
	}
	void Hide(){
		this.Recycle();
	}
}
