using UnityEngine;

/// <summary>
/// 灵魂: the pooled soul that floats from where the local racer died to where it comes back, and
/// goes back to its pool when RebornTime has passed.
/// </summary>
public class Reborn : MonoBehaviour
{
    /// <summary>
    /// 复活时间: seconds the soul stays out.
    /// </summary>
    public float RebornTime;

    private float liveTime;

    void OnEnable()
    {
        liveTime = 0;
    }

    void Update()
    {
        liveTime += Time.deltaTime;
        if (liveTime >= RebornTime)
        {
            this.Recycle();
        }
    }
}
