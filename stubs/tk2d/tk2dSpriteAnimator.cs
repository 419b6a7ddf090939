// Stand-in for tk2dSpriteAnimator and tk2dSpriteAnimationClip (2D Toolkit): clips played by name that run for
// their frames at their fps in game time and report their end; written from src's callers.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A clip: a name, a frame count and a rate. There is no art, so only the timing is kept.</summary>
public class tk2dSpriteAnimationClip
{
    public enum WrapMode
    {
        Loop,
        Once,
    }

    public string name;
    public int frameCount = 1;
    public float fps = 30f;
    public WrapMode wrapMode = WrapMode.Once;

    /// <summary>The clip's length in seconds.</summary>
    public float Duration
    {
        get { return fps > 0f ? frameCount / fps : 0f; }
    }
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    /// <summary>
    /// The clips this animator can play, set by the scene; the first is the default clip. A clip name
    /// that is not here plays as a one-frame clip of that name (the art is missing).
    /// </summary>
    public List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();

    /// <summary>Called when a clip that does not loop reaches its end.</summary>
    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

    private tk2dSpriteAnimationClip currentClip;
    private bool playing;
    private float clipTime;

    /// <summary>Plays the default clip from its start.</summary>
    public void Play()
    {
        tk2dSpriteAnimationClip clip = clips.Count > 0 ? clips[0] : null;
        if (clip == null)
        {
            clip = currentClip ?? NewClip("default");
        }
        PlayClip(clip);
    }

    /// <summary>Plays the named clip from its start.</summary>
    public void Play(string name)
    {
        tk2dSpriteAnimationClip clip = clips.Find(c => c != null && c.name == name);
        if (clip == null)
        {
            clip = NewClip(name);
            clips.Add(clip);
        }
        PlayClip(clip);
    }

    public void Stop()
    {
        playing = false;
    }

    /// <summary>True while the clip of that name is playing.</summary>
    public bool IsPlaying(string name)
    {
        return playing && currentClip != null && currentClip.name == name;
    }

    private static tk2dSpriteAnimationClip NewClip(string name)
    {
        tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip();
        clip.name = name;
        return clip;
    }

    private void PlayClip(tk2dSpriteAnimationClip clip)
    {
        currentClip = clip;
        clipTime = 0f;
        playing = true;
    }

    // Steps the playing clip on the frame loop.
    private void Update()
    {
        if (!playing || currentClip == null)
        {
            return;
        }
        clipTime += Time.deltaTime;
        if (currentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once && clipTime >= currentClip.Duration)
        {
            playing = false;
            tk2dSpriteAnimationClip ended = currentClip;
            if (AnimationCompleted != null)
            {
                AnimationCompleted(this, ended);
            }
        }
    }
}
