using UnityEngine;

/// <summary>
/// 道具箱特效: the burst where the local racer opened a prop box; back to its pool when the
/// particles have played.
/// </summary>
public class PropBoxParticle : MonoBehaviour
{
    public ParticleSystem ps;
    /// <summary>How long the burst may play at the most.</summary>
    protected virtual float LifeTime { get { return 1f; } }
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
        if ((ps != null && !ps.isPlaying) || passTime >= LifeTime)
        {
            MonoSingleton<AssembleModel>.Instance.Despawn(transform, "prefabs");
        }
    }
}
