using UnityEngine;

/// <summary>
/// 回旋镖残影: one afterimage the spinning boomerang leaves every few hundredths of a second. It
/// fades out over FADE_TIME and goes back to its pool.
/// </summary>
public class ShurikenShadow : MonoBehaviour
{
    private const float FADE_TIME = 0.2f;
    private float passTime;
    private tk2dBaseSprite sprite;

    void Awake()
    {
        sprite = GetComponentInChildren<tk2dBaseSprite>();
    }

    void OnEnable()
    {
        passTime = 0;
        SetAlpha(0.6f);
    }

    void Update()
    {
        passTime += Time.deltaTime;
        SetAlpha(0.6f * (1f - Mathf.Clamp01(passTime / FADE_TIME)));
        if (passTime >= FADE_TIME)
        {
            MonoSingleton<AssembleModel>.Instance.Despawn(transform, "prefabs");
        }
    }

    private void SetAlpha(float alpha)
    {
        if (sprite != null)
        {
            Color c = sprite.color;
            c.a = alpha;
            sprite.color = c;
        }
    }
}
