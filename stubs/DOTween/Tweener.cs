// Stand-in for DG.Tweening.Tweener (a tween of one value), written from what src/ calls.
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public abstract class Tweener : Tween
    {
        /// <summary>
        /// This stub stores snapping, but Apply never reads it, so values are not rounded; DOTween
        /// rounds tweened values to whole numbers when snapping is on.
        /// </summary>
        internal bool snapping;
    }

    internal sealed class ValueTweener<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly T endValue;
        readonly Func<T, T, float, T> lerp;
        T startValue;

        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, object target, Func<T, T, float, T> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.target = target;
            this.lerp = lerp;
            DOTween.Add(this);
        }

        internal override void Startup()
        {
            startValue = getter();
        }

        internal override void Apply(float position)
        {
            float p = duration > 0f ? Math.Clamp(position / duration, 0f, 1f) : 1f;
            setter(lerp(startValue, endValue, EaseCurve.Evaluate(ease, p)));
        }
    }
}
