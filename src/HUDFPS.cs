using UnityEngine;

/// <summary>
/// 帧率与延迟显示. TripTime is the last round trip to the server in milliseconds, as text; the racers
/// send it along with their events, so it starts as "0" and is always a number.
/// </summary>
public class HUDFPS : MonoBehaviour
{
    public static string TripTime = "0";
}
