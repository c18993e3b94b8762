// Stand-in for DG.Tweening.DOTween (the tween engine), written from what src/ calls; the host advances it once a frame.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);
}

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            tweens.Remove(t);
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            Tweener t = null;
            t = new ValueTweener<float>(getter, setter, endValue, duration, null, (a, b, e) =>
            {
                float v = Lerp(a, b, e);
                return t.snapping ? (float)System.Math.Round(v) : v;
            });
            return t;
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return new ValueTweener<Vector2>(getter, setter, endValue, duration, null, Lerp);
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return new ValueTweener<Color>(getter, setter, endValue, duration, null, Lerp);
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        /// <summary>
        /// Matches only a tween's target, since tweens here have no id; DOTween also kills tweens
        /// whose SetId id equals the argument.
        /// </summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.active && Equals(t.target, targetOrId))
                {
                    t.Kill(complete);
                    n++;
                }
            }
            tweens.RemoveAll(t => !t.active);
            return n;
        }

        /// <summary>
        /// The destroy flag is ignored here; in DOTween true also destroys its own component.
        /// </summary>
        public static void Clear(bool destroy = false)
        {
            foreach (Tween t in tweens)
            {
                t.active = false;
            }
            tweens.Clear();
        }

        /// <summary>
        /// Every active tween moves by deltaTime and unscaledDeltaTime goes unused, whereas DOTween
        /// moves only tweens set to UpdateType.Manual.
        /// </summary>
        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active)
                {
                    continue;
                }
                if (t.TargetGone())
                {
                    t.active = false;
                    continue;
                }
                t.elapsed += deltaTime;
                t.Goto(t.elapsed);
            }
            tweens.RemoveAll(t => !t.active);
        }

        internal static float Lerp(float a, float b, float e)
        {
            return a + (b - a) * e;
        }

        // Eases may overshoot (OutBack), so the value types' unclamped lerps.
        internal static Vector2 Lerp(Vector2 a, Vector2 b, float e)
        {
            return Vector2.LerpUnclamped(a, b, e);
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float e)
        {
            return Vector3.LerpUnclamped(a, b, e);
        }

        internal static Color Lerp(Color a, Color b, float e)
        {
            return Color.LerpUnclamped(a, b, e);
        }
    }
}
