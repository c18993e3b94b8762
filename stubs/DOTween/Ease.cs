// Stand-in for DG.Tweening.Ease (DOTween ease types) and their curves, written from what src/ calls.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Only eight of DOTween's ease types exist here.
    /// </summary>
    public enum Ease
    {
        Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InBack, OutBack
    }

    internal static class EaseCurve
    {
        const float Back = 1.70158f;

        internal static float Evaluate(Ease ease, float p)
        {
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.InSine: return 1f - (float)Math.Cos(p * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(p * Math.PI / 2);
                case Ease.InOutSine: return (float)(1 - Math.Cos(p * Math.PI)) / 2f;
                case Ease.InQuad: return p * p;
                case Ease.OutQuad: return 1f - (1f - p) * (1f - p);
                case Ease.InBack: return p * p * ((Back + 1f) * p - Back);
                case Ease.OutBack: { float q = p - 1f; return q * q * ((Back + 1f) * q + Back) + 1f; }
                default: throw new NotSupportedException(ease.ToString());
            }
        }
    }
}
