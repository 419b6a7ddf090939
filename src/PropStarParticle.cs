using UnityEngine;

/// <summary>
/// 星星特效: the sparkle where the local racer took a star; back to its pool when the particles
/// have played.
/// </summary>
public class PropStarParticle : MonoBehaviour
{
    public ParticleSystem ps;
    private const float LIFE_TIME = 0.5f;
    private float passTime;

    void OnEnable()
    {
        passTime = 0;
        if (ps != null)
        {
            ps.Play();
        }
    }

    void Update()
    {
        passTime += Time.deltaTime;
        if ((ps != null && !ps.isPlaying) || passTime >= LIFE_TIME)
        {
            MonoSingleton<AssembleModel>.Instance.Despawn(transform, "prefabs");
        }
    }
}
