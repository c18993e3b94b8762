// Stand-in for DG.Tweening.Tween (DOTween's base tween), written from what src/ calls.
using System;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal float duration, delay, elapsed;
        internal int loops = 1, completedLoops;
        internal Ease ease = Ease.OutQuad;
        internal object target;
        internal TweenCallback onComplete;
        internal bool active = true, started, finished;
        internal Sequence parent;

        internal abstract void Startup();
        internal abstract void Apply(float position);
        internal virtual void RewindChildren() { }

        internal virtual bool TargetGone()
        {
            return target is UnityEngine.Object o && o == null;
        }

        internal float FullDuration
        {
            get { return delay + duration * Math.Max(loops, 1); }
        }

        internal void Goto(float time)
        {
            if (finished || time < delay)
            {
                return;
            }
            EnsureStarted();
            float t = time - delay;
            bool done = loops >= 0 && t >= duration * Math.Max(loops, 1) || duration <= 0f;
            int reached = done ? Math.Max(loops, 1) : (int)(t / duration);
            while (completedLoops < reached)
            {
                Apply(duration);
                completedLoops++;
                if (!done || completedLoops < reached)
                {
                    Rewind();
                }
            }
            if (done)
            {
                Finish();
            }
            else
            {
                Apply(t - completedLoops * duration);
            }
        }

        void EnsureStarted()
        {
            if (!started)
            {
                started = true;
                Startup();
            }
        }

        internal void Rewind()
        {
            if (!started)
            {
                return;
            }
            finished = false;
            RewindChildren();
            Apply(0f);
        }

        internal void Reset()
        {
            Rewind();
            completedLoops = 0;
        }

        void Finish()
        {
            finished = true;
            if (parent == null)
            {
                active = false;
            }
            try
            {
                onComplete?.Invoke();
            }
            catch (Exception e)
            {
                StandIn.Host.ReportException(e);
            }
        }

        public void Complete()
        {
            if (!active || finished || parent != null)
            {
                return;
            }
            if (TargetGone())
            {
                active = false;
                return;
            }
            EnsureStarted();
            Apply(duration);
            Finish();
        }

        public void Kill(bool complete = false)
        {
            if (complete)
            {
                Complete();
            }
            active = false;
        }
    }
}
