using UnityEngine;

/// <summary>
/// Arena (ladder) entry-fee marker of a result row. PVPPlayerResultBar only declares a field of
/// this type and reads nothing from it.
/// </summary>
public class PVPLadderPay : MonoBehaviour
{
}
