using UnityEngine;

/// <summary>
/// 坐骑动画: a mount's LWF animator. It keeps which clip the mount shows ("Run", "Jump",
/// "Attack"...) and plays it on the mount's LWFPlayerAnimatedSprite; one-shot clips stop on their last
/// frame, looping ones go round. The mount controllers, the pet screen and the egg hatching all
/// drive it.
/// </summary>
public class MountScriptLWF : MonoBehaviour
{
    public LWFPlayerAnimatedSprite lwfSprite;
    /// <summary>
    /// 动画偏移: where the movie is drawn from inside the player.
    /// </summary>
    public Vector3 lwfSpriteOffset;
    /// <summary>
    /// 鞍座: the mount's own saddle point, or the rider's "People" while it is ridden.
    /// </summary>
    public Transform saddlePosition;

    private string currentClip = "Run";
    private string returnClip = null;   //一次性动画播完后回到的动画

    void Awake()
    {
        if (lwfSprite == null)
        {
            lwfSprite = GetComponent<LWFPlayerAnimatedSprite>();
        }
        if (lwfSprite == null)
        {
            lwfSprite = GetComponentInChildren<LWFPlayerAnimatedSprite>();
        }
    }

    void Update()
    {
        // A one-shot clip that has played out hands back to the clip it interrupted.
        if (returnClip != null && lwfSprite != null && !lwfSprite.isPlaying)
        {
            string clip = returnClip;
            returnClip = null;
            Play(clip, true);
        }
    }

    /// <summary>
    /// 透明度: how see-through the mount is drawn (fades when the ride is about to end).
    /// </summary>
    public void SetOpacity(float value)
    {
        float opacity = Mathf.Clamp01(value);
        Renderer r = lwfSprite != null ? lwfSprite.renderer : renderer;
        if (r != null && r.material != null)
        {
            Color c = r.material.color;
            c.a = opacity;
            r.material.color = c;
        }
    }

    public void PlayRun()
    {
        Play("Run", true);
    }

    public void PlayJump()
    {
        Play("Jump", false);
    }

    public void PlayStartJump()
    {
        Play("StartJump", false);
    }

    public void PlayStartDoubleJump()
    {
        Play("StartDoubleJump", false);
    }

    public void PlayCrestJump()
    {
        Play("CrestJump", false);
    }

    public void PlayEndJump()
    {
        PlayOnce("EndJump", "Run");
    }

    /// <summary>
    /// 攻击: the attack loops until StopAttack.
    /// </summary>
    public void PlayAttack()
    {
        Play("Attack", true);
    }

    /// <summary>
    /// 单次攻击: one swing, then back to running.
    /// </summary>
    public void PlayAttackOnce()
    {
        PlayOnce("Attack", "Run");
    }

    public void StopAttack()
    {
        if (currentClip == "Attack")
        {
            returnClip = null;
            Play("Run", true);
        }
    }

    /// <summary>
    /// 坦克攻击: the car drives with its gun out until CarStopAttack.
    /// </summary>
    public void CarAttack()
    {
        Play("CarAttack", true);
    }

    /// <summary>
    /// 坦克开炮: one shot, then back to the gun-out drive.
    /// </summary>
    public void CarAttack_Sheel()
    {
        PlayOnce("CarAttackSheel", "CarAttack");
    }

    public void CarStopAttack()
    {
        returnClip = null;
        Play("Run", true);
    }

    private void PlayOnce(string clip, string after)
    {
        Play(clip, false);
        returnClip = after;
    }

    private void Play(string clip, bool loop)
    {
        currentClip = clip;
        returnClip = null;
        if (lwfSprite == null)
        {
            return;
        }
        lwfSprite.loop = loop;
        lwfSprite.frameNo = 0;
        lwfSprite.Play();
    }
}
