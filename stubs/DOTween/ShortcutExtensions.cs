// Stand-in for DOTween's shortcut extension methods (DG.Tweening.ShortcutExtensions and its UI, sprite and audio modules), written from what src/ calls.
using System;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener Make<T>(object target, DOGetter<T> get, DOSetter<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            return new ValueTweener<T>(get, set, end, duration, target, lerp);
        }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            return Make(t, () => t.position, v => t.position = v, endValue, duration, DOTween.Lerp);
        }

        public static Tweener DOMoveX(this Transform t, float endValue, float duration)
        {
            return Make(t, () => t.position.x, v => { Vector3 p = t.position; p.x = v; t.position = p; }, endValue, duration, DOTween.Lerp);
        }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration)
        {
            return Make(t, () => t.position.y, v => { Vector3 p = t.position; p.y = v; t.position = p; }, endValue, duration, DOTween.Lerp);
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return Make(t, () => t.localScale, v => t.localScale = v, endValue, duration, DOTween.Lerp);
        }

        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            Tweener tw = Make(t, () => t.localScale, v => t.localScale = v, punch, duration, (start, p, e) =>
            {
                float wave = (float)Math.Sin(Math.PI * vibrato * e);
                if (wave < 0f)
                {
                    wave *= elasticity;
                }
                return start + p * (wave * (1f - e));
            });
            return tw.SetEase(Ease.Linear);
        }

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration)
        {
            return Make(t, () => t.anchoredPosition, v => t.anchoredPosition = v, endValue, duration, DOTween.Lerp);
        }

        public static Tweener DOAnchorPosX(this RectTransform t, float endValue, float duration)
        {
            return Make(t, () => t.anchoredPosition.x, v => t.anchoredPosition = new Vector2(v, t.anchoredPosition.y), endValue, duration, DOTween.Lerp);
        }

        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration)
        {
            return Make(t, () => t.anchoredPosition.y, v => t.anchoredPosition = new Vector2(t.anchoredPosition.x, v), endValue, duration, DOTween.Lerp);
        }

        public static Tweener DOSizeDelta(this RectTransform t, Vector2 endValue, float duration)
        {
            return Make(t, () => t.sizeDelta, v => t.sizeDelta = v, endValue, duration, DOTween.Lerp);
        }

        public static Tweener DOColor(this Graphic g, Color endValue, float duration)
        {
            return Make(g, () => g.color, v => g.color = v, endValue, duration, DOTween.Lerp);
        }

        public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration)
        {
            return Make(r, () => r.color.a, v => { Color c = r.color; c.a = v; r.color = c; }, endValue, duration, DOTween.Lerp);
        }

        /// <summary>
        /// The end volume is used as given; DOTween clamps it to 0 to 1 first.
        /// </summary>
        public static Tweener DOFade(this AudioSource s, float endValue, float duration)
        {
            return Make(s, () => s.volume, v => s.volume = v, endValue, duration, DOTween.Lerp);
        }
    }
}
