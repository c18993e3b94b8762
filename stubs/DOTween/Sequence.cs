// Stand-in for DG.Tweening.Sequence (tweens played one after another), written from what src/ calls.
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        readonly List<(float start, Tween tween)> children = new List<(float, Tween)>();

        internal Sequence()
        {
            DOTween.Add(this);
        }

        public Sequence Append(Tween t)
        {
            DOTween.Remove(t);
            t.parent = this;
            children.Add((duration, t));
            duration += t.FullDuration;
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        internal override void Startup() { }

        /// <summary>
        /// Children get the raw time, so SetEase on a sequence does nothing here; DOTween eases the
        /// whole sequence's timeline.
        /// </summary>
        internal override void Apply(float position)
        {
            foreach (var (start, tween) in children)
            {
                if (position >= start)
                {
                    tween.Goto(position - start);
                }
            }
        }

        internal override void RewindChildren()
        {
            for (int i = children.Count - 1; i >= 0; i--)
            {
                children[i].tween.Reset();
            }
        }

        internal override bool TargetGone()
        {
            foreach (var (_, tween) in children)
            {
                if (tween.TargetGone())
                {
                    return true;
                }
            }
            return false;
        }
    }
}
