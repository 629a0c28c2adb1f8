// Stand-in for DOTween: tweens, sequences and the runner that advances them each frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<T>(T value);

    public enum Ease
    {
        Linear,
        OutQuad,
        InCubic,
        OutBack,
        InBack
    }

    public abstract class Tween
    {
        public TweenCallback onComplete;

        internal readonly int frame = Time.frameCount;
        internal bool killed;

        internal virtual bool Dead { get { return false; } }

        // Advances by dt: the time left over once the end is reached (end values set), else -1.
        internal abstract float Advance(float dt);

        internal void Done()
        {
            killed = true;
            onComplete?.Invoke();
        }

        /// <summary>
        /// The complete argument is ignored: the tween is dropped without reaching its end values
        /// or calling onComplete, whereas DOTween's Kill(true) first completes the tween.
        /// </summary>
        public void Kill(bool complete = false)
        {
            DOTween.tweens.Remove(this);
            killed = true;
        }
    }

    public class Tweener : Tween
    {
        readonly Object target;
        readonly float duration;
        readonly Func<Action<float>> begin;
        Action<float> set;
        float elapsed;
        internal Ease ease = Ease.OutQuad;

        // begin captures the start value when the tween starts and gives the setter of eased progress.
        internal Tweener(Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
        }

        internal override bool Dead { get { return (object)target != null && target == null; } }

        internal override float Advance(float dt)
        {
            set ??= begin();
            elapsed += dt;
            if (elapsed < duration - 1e-4f)
            {
                set(Evaluate(elapsed / duration));
                return -1;
            }
            set(1);
            return Math.Max(0, elapsed - duration);
        }

        float Evaluate(float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InCubic: return t * t * t;
                case Ease.OutBack: t -= 1; return 1 + (s + 1) * t * t * t + s * t * t;
                case Ease.InBack: return (s + 1) * t * t * t - s * t * t;
                default: return t * (2 - t);
            }
        }
    }

    public class Sequence : Tween
    {
        readonly List<Tween> queue = new List<Tween>();

        // An appended tween leaves the runner: it plays when the sequence reaches it.
        public Sequence Append(Tween tween)
        {
            DOTween.tweens.Remove(tween);
            queue.Add(tween);
            return this;
        }

        // It plays from the next frame, like every tween, so Play has nothing left to do.
        public Sequence Play()
        {
            return this;
        }

        internal override float Advance(float dt)
        {
            while (queue.Count > 0)
            {
                var tween = queue[0];
                if (!tween.killed && !tween.Dead)
                {
                    dt = tween.Advance(dt);
                    if (dt < 0)
                        return -1;
                    queue.Remove(tween);
                    tween.Done();
                }
                else
                    queue.Remove(tween);
            }
            return dt;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static Runner runner;

        class Runner : MonoBehaviour
        {
            void Update()
            {
                foreach (var tween in tweens.ToArray())
                {
                    if (tween.killed || tween.frame == Time.frameCount)
                        continue;
                    if (tween.Dead)
                        tween.Kill();
                    else if (tween.Advance(Time.deltaTime) >= 0)
                    {
                        tweens.Remove(tween);
                        tween.Done();
                    }
                }
            }
        }

        // The runner is made on first need, and again when a world reset destroyed it with its tweens.
        internal static T Add<T>(T tween) where T : Tween
        {
            if (runner == null)
            {
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                go.hideFlags = HideFlags.HideAndDontSave;
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<Runner>();
            }
            tweens.Add(tween);
            return tween;
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }

        /// <summary>
        /// Only Tweeners take an ease here, so a Sequence has none, while DOTween's SetEase accepts
        /// any Tween, sequences included.
        /// </summary>
        public static T SetEase<T>(this T tween, Ease ease) where T : Tweener
        {
            tween.ease = ease;
            return tween;
        }
    }
}
