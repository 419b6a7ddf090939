using UnityEngine;

/// <summary>
/// Base of the mount controllers (AlpacaCrol, BearCrol, CarCrol, CaterpillarCrol). It holds what
/// every ride shares: the rider, the mount's art and data, the ride's timings and its flags. A
/// controller overrides the ride's steps: Initial when the rider mounts, Jump/Run/FallDown as the
/// rider moves (Character's JumpEvent, RunEvent and FallDownEvent), CheckState when the rider is
/// hit (MountCheck), ReleaseAttack for the mount's skill and OnFinish when the ride ends
/// (MountDeath).
/// </summary>
public abstract class MountBaseBehavior : MonoBehaviour
{
    /// <summary>The rider's transform; the mount's parent while it is ridden.</summary>
    public Transform conjure;

    /// <summary>The rider.</summary>
    public Character character;

    /// <summary>The mount's LWF animator.</summary>
    public MountScriptLWF mountScriptLWF;

    /// <summary>The mount's tools on the same prefab: its level data and skill level.</summary>
    public MountTools mountTools;

    /// <summary>The mount's level row, taken from mountTools when the ride starts.</summary>
    public MountBean mountData;

    /// <summary>True while the mount is ridden.</summary>
    public bool openEnable;

    /// <summary>True from a jump until the mount lands or starts falling.</summary>
    public bool isjump;

    /// <summary>True while the mount's attack runs.</summary>
    public bool isAttack;

    /// <summary>True once the ride's boost is over.</summary>
    public bool isAccerateFinish;

    /// <summary>True once the attack's boost is over.</summary>
    public bool isAttackAccerateFinish;

    /// <summary>True once the ride has run out of time.</summary>
    public bool OverFlag;

    /// <summary>The mount's position in the previous frame, to see it start falling.</summary>
    public Vector3 lastFramePosition;

    /// <summary>How long the ride lasts (seconds).</summary>
    public float mountDuration;

    /// <summary>How long the ride's boost lasts (seconds).</summary>
    public float mountAcceleratTime;

    /// <summary>The attack's strength or length, from the mount skill's table.</summary>
    public float mountAttack;

    /// <summary>How long the attack lasts (seconds).</summary>
    public float mountAttackTime;

    /// <summary>Speed the boosts add to the rider.</summary>
    public float mountAddVelocity;

    protected virtual void OnDeal()
    {
    }

    protected virtual void Initial()
    {
    }

    protected virtual void Jump()
    {
    }

    protected virtual void Run()
    {
    }

    protected virtual void FallDown()
    {
    }

    protected virtual void CheckState()
    {
    }

    protected virtual void OnFinish()
    {
    }

    protected virtual void ReleaseAttack()
    {
    }
}
