// Stand-in for DOTween's DOTween, ShortcutExtensions and TweenSettingsExtensions (DG.Tweening): the running
// tweens, stepped by a hidden runner behaviour created on first use; written from src's callers.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenComponent runner;

        internal static void Add(Tween tween)
        {
            if (runner == null)
            {
                // A new runner (first use, or the old one was destroyed with the scene objects): tweens of
                // the old one are dropped with it.
                tweens.Clear();
                GameObject host = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(host);
                runner = host.AddComponent<DOTweenComponent>();
            }
            tweens.Add(tween);
        }

        /// <summary>
        /// Kills the tweens whose target is targetOrId (the same object, not its GameObject or Transform);
        /// with complete they first jump to their end and call OnComplete. Returns how many were killed.
        /// </summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int killed = 0;
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.active && ReferenceEquals(tween.target, targetOrId))
                {
                    tween.End(complete);
                    tweens.Remove(tween);
                    killed++;
                }
            }
            return killed;
        }

        internal static void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tween.active)
                {
                    tweens.Remove(tween);
                    continue;
                }
                float dt = tween.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
                if (tween.Step(dt))
                {
                    tween.active = false;
                    tweens.Remove(tween);
                }
            }
        }
    }

    /// <summary>The hidden behaviour whose Update steps every tween once a frame.</summary>
    internal class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update();
        }
    }

    public static class ShortcutExtensions
    {
        private static Tweener Make(Transform target, System.Func<Vector3> getter, System.Action<Vector3> setter, Vector3 endValue, float duration, bool angles)
        {
            Tweener tweener = new Tweener(target, getter, setter, endValue, duration, angles);
            DOTween.Add(tweener);
            return tweener;
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.position, v => target.position = v, endValue, duration, false);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, false);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, () => target.localScale, v => target.localScale = v, endValue, duration, false);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, true);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, true);
        }

        /// <summary>Kills the tweens whose target is this component.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>With true the tween runs on unscaled time (it keeps moving while Time.timeScale is 0).</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }
    }
}
