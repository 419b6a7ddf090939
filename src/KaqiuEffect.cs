/*
 * On enable, plays a bomb animation scaled randomly from 1.4 to 2.0 and returns the object to the
 * pool 0.5 s later.
 */
using UnityEngine;
using System.Collections;

public class KaqiuEffect : MonoBehaviour
{
	public tk2dSprite bombSprite;
	public tk2dSpriteAnimator bombAnim;
	
	void OnEnable ()
	{
		float scaleFloat = UnityEngine.Random.Range(0.7f, 1.0f);
		bombSprite.scale = new Vector3(2f * scaleFloat, 2f * scaleFloat, 1.0f);
		bombAnim.Play();
		StartCoroutine("OnPlay");
	}
	
	IEnumerator OnPlay()
	{
		yield return new WaitForSeconds(0.5f);
		bombAnim.Stop();
		AssembleModel.Instance.Despawn (this.transform, "prefabs");
	}
}
