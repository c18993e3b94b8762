// Stand-in for DG.Tweening.TweenSettingsExtensions (chained tween settings), written from what src/ calls.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>
        /// Only float DOTween.To reads snapping here; DOTween also snaps vector tweens.
        /// </summary>
        public static Tweener SetOptions(this Tweener t, bool snapping)
        {
            t.snapping = snapping;
            return t;
        }
    }
}
