using UnityEngine;

/// <summary>
/// 瓢虫榛子: a nut lying on the track ("nut" tag); an unshielded racer that touches it is shocked
/// for GetTime seconds.
/// </summary>
public class LadyBugNut : MonoBehaviour
{
    public float time = 1.5f;   //电击时间

    public float GetTime
    {
        get { return time; }
    }
}
