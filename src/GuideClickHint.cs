/*
 * Pulses a two-ring click hint forever. Each ring resets to 0.15 scale at alpha ColorA, then fades
 * to 0 while growing to full scale over 0.4 s. The second ring starts 0.2 s after the first, and
 * each cycle lasts 1 s.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class GuideClickHint : MonoBehaviour
{
    public tk2dSprite sprite;    
    public tk2dSprite sprite2;
    public float ColorA = 0.4f;

    void Start()
    {
        StartCoroutine(Change());
    }

    IEnumerator Change()
    {
        // The loop stops only when the coroutine is stopped, for example when the object is
        // disabled.
        while (true)
        {
            sprite.transform.localScale = Vector3.one * 0.15f;
            sprite.color = new Color(1, 1, 1, ColorA);
            Util_zh.AlphaTo(sprite.gameObject, ColorA, 0.0f, 0.4f);
            Util_zh.DoTweenHandle(mITweenType.ScaleTo, Ease.Linear, 0.4f, Vector3.one, sprite.gameObject);

            yield return new WaitForSeconds(0.2f);

            sprite2.transform.localScale = Vector3.one * 0.15f;
            sprite2.color = new Color(1, 1, 1, ColorA);
            Util_zh.AlphaTo(sprite2.gameObject, ColorA, 0.0f, 0.4f);
            Util_zh.DoTweenHandle(mITweenType.ScaleTo, Ease.Linear, 0.4f, Vector3.one, sprite2.gameObject);

            yield return new WaitForSeconds(0.8f);
        }
    }
}
