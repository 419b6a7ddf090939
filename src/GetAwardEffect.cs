using UnityEngine;
using System.Collections;

/// <summary>
/// 领奖特效: the flash over a promotion reward as it is claimed; it goes back to its pool when it
/// has played.
/// </summary>
public class GetAwardEffect : MonoBehaviour
{
    private const float LIFE_TIME = 1.5f;

    void OnEnable()
    {
        StartCoroutine("OnFinish");
    }

    private IEnumerator OnFinish()
    {
        yield return new WaitForSeconds(LIFE_TIME);
        this.Recycle();
    }
}
