// Stand-in for LWFPlayerAnimatedSprite (LWF player component): an animation that advances its frames with game
// time at its tick rate and reports each time it reaches its end; written from src's callers.
using UnityEngine;

public class LWFPlayerAnimatedSprite : MonoBehaviour
{
    /// <summary>Called when the animation reaches its last frame, with that frame number and the frame count.</summary>
    public delegate void LWFAnimationCompleteDelegate(int frameNo, int totalFrames);

    public LWFAnimationCompleteDelegate animationCompleteDelegate;

    /// <summary>The frame shown, from 0.</summary>
    public int frameNo;

    /// <summary>
    /// How many frames the animation has, and whether it starts again after the last one. There is no
    /// movie data here, so the scene sets these; the defaults stand for a two-second looping movie at
    /// 30 frames a second.
    /// </summary>
    public int totalFrames = 60;
    public bool loop = true;

    private float tickRate = 1f / 30f;
    private float tickTime;
    private bool playing;

    public bool isPlaying
    {
        get { return playing; }
    }

    /// <summary>Sets the seconds between frames.</summary>
    public void SetTickRate(float rate)
    {
        tickRate = rate;
    }

    /// <summary>Plays on from the frame shown, or from the start when a non-looping animation has ended.</summary>
    public void Play()
    {
        if (!loop && frameNo >= totalFrames - 1)
        {
            frameNo = 0;
        }
        tickTime = 0f;
        playing = true;
    }

    /// <summary>Stops on the frame shown.</summary>
    public void Stop()
    {
        playing = false;
    }

    // Advances the frames on the frame loop.
    private void Update()
    {
        if (!playing || totalFrames <= 0)
        {
            return;
        }
        if (tickRate <= 0f)
        {
            return;
        }
        tickTime += Time.deltaTime;
        while (playing && tickTime >= tickRate)
        {
            tickTime -= tickRate;
            if (frameNo < totalFrames - 1)
            {
                frameNo++;
                if (frameNo == totalFrames - 1)
                {
                    // The last frame is reached: the animation is complete.
                    if (!loop)
                    {
                        playing = false;
                    }
                    if (animationCompleteDelegate != null)
                    {
                        animationCompleteDelegate(frameNo, totalFrames);
                    }
                }
            }
            else if (loop)
            {
                frameNo = 0;
                if (totalFrames == 1 && animationCompleteDelegate != null)
                {
                    animationCompleteDelegate(frameNo, totalFrames);
                }
            }
            else
            {
                playing = false;
            }
        }
    }
}
