/*
 * Writes NumValue into every number mesh, then runs a one-shot sequence: the first number scales
 * toward unit size, two copies appear at its scale and fade at staggered times, the first fades
 * last, and the object destroys itself. Nums needs at least three entries.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;


public class CountDownEffect : MonoBehaviour {

	public int NumValue;
	public tk2dTextMesh[] Nums;

	// Use this for initialization
	void Start () {
		for (int i = 0; i < Nums.Length; i++) {
			Nums[i].text = NumValue.ToString();
		}

		StartCoroutine (NumMove());
	}

	IEnumerator NumMove()
	{
        Util_zh.DoTweenHandle(mITweenType.ScaleTo, Ease.InCirc, 0.8f, Vector3.one, Nums[0].gameObject);

		Nums[1].renderer.enabled = true;
		Nums [1].transform.localScale = Nums [0].transform.localScale;

		yield return new WaitForSeconds(0.3f);
		Nums[2].renderer.enabled = true;
		Nums [2].transform.localScale = Nums [0].transform.localScale;

		Util_zh.AlphaTo(Nums[1].gameObject, 0.5f, 0, 0.5f);

		yield return new WaitForSeconds(0.2f);

		Util_zh.AlphaTo(Nums[2].gameObject, 0.5f, 0, 0.4f);
        
        yield return new WaitForSeconds(0.3f);

        Util_zh.AlphaTo(Nums[0].gameObject, 0.75f, 0, 0.2f);

		yield return new WaitForSeconds(0.2f);

		// Reached after 0.3 + 0.2 + 0.3 + 0.2 = 1.0 seconds of waiting.
		Destroy (gameObject);
	}
}
