// Stand-in for DOTween: the shortcut tweens on engine objects and the virtual tweens.
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public static class DOVirtual
    {
        /// <summary>
        /// The delay advances with the runner's Time.deltaTime, so it follows Time.timeScale,
        /// unlike DOTween's DelayedCall, which by default ignores the time scale.
        /// </summary>
        public static Tween DelayedCall(float delay, TweenCallback callback)
        {
            return DOTween.Add(new Tweener(null, delay, () => k =>
            {
                if (k >= 1)
                    callback();
            }) { ease = Ease.Linear });
        }

        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            return DOTween.Add(new Tweener(null, duration, () => k => onVirtualUpdate(from + (to - from) * k)));
        }
    }

    public static class ShortcutExtensions
    {
        // get reads the start value when the tween starts; set is then given it and the eased progress.
        static Tweener To<T>(Object target, float duration, Func<T> get, Action<T, float> set)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                var from = get();
                return k => set(from, k);
            }));
        }

        static Tweener Fade(Object target, Func<Color> get, Action<Color> set, float to, float duration)
        {
            return To(target, duration, () => get().a, (from, k) =>
            {
                var c = get();
                c.a = from + (to - from) * k;
                set(c);
            });
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 to, float duration)
        {
            return To(t, duration, () => t.localPosition, (from, k) => t.localPosition = from + (to - from) * k);
        }

        public static Tweener DOLocalMoveY(this Transform t, float to, float duration)
        {
            return To(t, duration, () => t.localPosition.y,
                (from, k) => t.localPosition = new Vector3(t.localPosition.x, from + (to - from) * k, t.localPosition.z));
        }

        public static Tweener DOLocalMoveZ(this Transform t, float to, float duration)
        {
            return To(t, duration, () => t.localPosition.z,
                (from, k) => t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, from + (to - from) * k));
        }

        public static Tweener DOScale(this Transform t, float to, float duration)
        {
            return To(t, duration, () => t.localScale, (from, k) => t.localScale = from + (new Vector3(to, to, to) - from) * k);
        }

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 to, float duration)
        {
            return To(t, duration, () => t.anchoredPosition, (from, k) => t.anchoredPosition = from + (to - from) * k);
        }

        public static Tweener DOAnchorPosY(this RectTransform t, float to, float duration)
        {
            return To(t, duration, () => t.anchoredPosition.y,
                (from, k) => t.anchoredPosition = new Vector2(t.anchoredPosition.x, from + (to - from) * k));
        }

        public static Tweener DOFade(this Image image, float to, float duration)
        {
            return Fade(image, () => image.color, c => image.color = c, to, duration);
        }

        public static Tweener DOFade(this SpriteRenderer renderer, float to, float duration)
        {
            return Fade(renderer, () => renderer.color, c => renderer.color = c, to, duration);
        }

        public static Tweener DOFade(this Material material, float to, float duration)
        {
            return Fade(material, () => material.color, c => material.color = c, to, duration);
        }

        public static Tweener DOColor(this Material material, Color to, float duration)
        {
            return To(material, duration, () => material.color, (from, k) => material.color = Color.Lerp(from, to, k));
        }
    }
}
