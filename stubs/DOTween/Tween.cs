// Stand-in for DOTween's Tween, Tweener, TweenCallback and Ease (DG.Tweening): tweens that move their value over
// game time on the frame loop and call their callbacks; written from src's callers.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>The eases src uses, plus OutQuad, DOTween's default.</summary>
    public enum Ease
    {
        Linear,
        InBack,
        OutBack,
        InCirc,
        OutCirc,
        InCubic,
        OutCubic,
        InExpo,
        OutExpo,
        OutElastic,
        OutQuad,
    }

    public abstract class Tween
    {
        /// <summary>What the tween moves (a Transform for the shortcuts); DOTween.Kill finds tweens by it.</summary>
        public object target;

        internal float duration;
        internal float delay;
        internal Ease ease = Ease.OutQuad;
        internal bool isIndependentUpdate;
        internal TweenCallback onComplete;
        internal TweenCallback onUpdate;
        internal bool active = true;

        private float delayElapsed;
        private float elapsed;
        private bool started;

        /// <summary>Reads the start value (when the tween starts, after its delay).</summary>
        internal abstract void Begin();

        /// <summary>Sets the value for an eased progress (0 at the start value, 1 at the end value).</summary>
        internal abstract void Apply(float easedProgress);

        /// <summary>True when the target has been destroyed; such a tween is dropped without callbacks.</summary>
        internal bool TargetGone
        {
            get
            {
                UnityEngine.Object unityTarget = target as UnityEngine.Object;
                return !ReferenceEquals(unityTarget, null) && unityTarget == null;
            }
        }

        /// <summary>Advances by one frame; returns true when the tween has ended.</summary>
        internal bool Step(float dt)
        {
            if (TargetGone)
            {
                return true;
            }
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay)
                {
                    return false;
                }
                dt = delayElapsed - delay;
            }
            if (!started)
            {
                started = true;
                Begin();
            }
            elapsed += dt;
            float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
            Apply(Easing.Evaluate(ease, t));
            if (onUpdate != null)
            {
                onUpdate();
                if (!active)
                {
                    return true;
                }
            }
            if (t >= 1f)
            {
                active = false;
                if (onComplete != null)
                {
                    onComplete();
                }
                return true;
            }
            return false;
        }

        /// <summary>Ends the tween; with complete it first jumps to its end value and calls OnComplete.</summary>
        internal void End(bool complete)
        {
            if (!active)
            {
                return;
            }
            active = false;
            if (complete && !TargetGone)
            {
                if (!started)
                {
                    started = true;
                    Begin();
                }
                Apply(1f);
                if (onComplete != null)
                {
                    onComplete();
                }
            }
        }
    }

    public class Tweener : Tween
    {
        private readonly Func<Vector3> getter;
        private readonly Action<Vector3> setter;
        private readonly Vector3 endValue;
        private readonly bool angles;
        private Vector3 startValue;

        internal Tweener(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration, bool angles)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.angles = angles;
        }

        internal override void Begin()
        {
            startValue = getter();
        }

        internal override void Apply(float p)
        {
            Vector3 change = endValue - startValue;
            if (angles)
            {
                // Euler angles take the short way round, as a rotation would.
                change = new Vector3(ShortAngle(change.x), ShortAngle(change.y), ShortAngle(change.z));
            }
            setter(p >= 1f && !angles ? endValue : startValue + change * p);
        }

        private static float ShortAngle(float a)
        {
            a %= 360f;
            if (a > 180f) a -= 360f;
            if (a < -180f) a += 360f;
            return a;
        }
    }

    internal static class Easing
    {
        public static float Evaluate(Ease ease, float t)
        {
            const float c1 = 1.70158f;
            const float c3 = c1 + 1f;
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InBack:
                    return c3 * t * t * t - c1 * t * t;
                case Ease.OutBack:
                    {
                        float u = t - 1f;
                        return 1f + c3 * u * u * u + c1 * u * u;
                    }
                case Ease.InCirc:
                    return 1f - Mathf.Sqrt(1f - t * t);
                case Ease.OutCirc:
                    {
                        float u = t - 1f;
                        return Mathf.Sqrt(1f - u * u);
                    }
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutCubic:
                    {
                        float u = 1f - t;
                        return 1f - u * u * u;
                    }
                case Ease.InExpo:
                    return t <= 0f ? 0f : (float)Math.Pow(2, 10 * t - 10);
                case Ease.OutExpo:
                    return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
                case Ease.OutElastic:
                    if (t <= 0f) return 0f;
                    if (t >= 1f) return 1f;
                    return (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
                case Ease.OutQuad:
                default:
                    {
                        float u = 1f - t;
                        return 1f - u * u;
                    }
            }
        }
    }
}
