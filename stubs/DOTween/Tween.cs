// Stand-in for DOTween: a tween runs on the stand-in's loop for its duration, writes its values, then sets its end value and runs its callbacks; nothing is drawn.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// DOTween's Incremental loop type does not exist in this stub.
    /// </summary>
    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum RotateMode
    {
        Fast
    }

    public enum ShakeRandomnessMode
    {
        Full,
        Harmonic
    }

    /// <summary>
    /// Time line of one tween: started on its first loop step, completed once its full duration has run.
    /// </summary>
    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal float overshoot = 1.70158f;
        internal float period;
        internal bool active = true;
        internal bool started;
        internal bool completed;
        internal float elapsed;
        internal float startInSequence;
        internal Sequence sequence;
        internal TweenCallback onComplete;

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;

        /// <summary>Reads the start values; called once, when the tween first runs.</summary>
        internal virtual void Begin()
        {
        }

        /// <summary>Puts the tween at the given time of its full time line.</summary>
        internal abstract void Goto(float time);

        internal bool TargetDestroyed => target is UnityEngine.Object unityObject && unityObject == null;

        internal void EnsureStarted()
        {
            if (!started)
            {
                started = true;
                Begin();
            }
        }

        /// <summary>Progress in 0..1 (eased) of the loop that the given time falls in.</summary>
        internal float Progress(float time)
        {
            if (duration <= 0f)
            {
                return loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0 ? 0f : 1f;
            }
            int loop = (int)(time / duration);
            float local = time - loop * duration;
            if (loops >= 0 && loop >= loops)
            {
                loop = loops - 1;
                local = duration;
            }
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                local = duration - local;
            }
            return EaseEvaluator.Evaluate(ease, local / duration, overshoot, period);
        }

        internal void Step(float deltaTime)
        {
            if (TargetDestroyed)
            {
                Stop();
                return;
            }
            EnsureStarted();
            elapsed += deltaTime;
            bool done = elapsed >= FullDuration;
            if (done)
            {
                elapsed = FullDuration;
            }
            Goto(elapsed);
            if (done)
            {
                Finish();
                Stop();
            }
        }

        internal void Finish()
        {
            completed = true;
            onComplete?.Invoke();
        }

        internal void Stop()
        {
            active = false;
            TweenRunner.Remove(this);
        }
    }

    public class Tweener : Tween
    {
        private readonly Action _begin;
        private readonly Action<float> _apply;

        /// <summary>begin reads the start value; apply writes the value at a progress of 0..1.</summary>
        internal Tweener(object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            _begin = begin;
            _apply = apply;
            TweenRunner.Add(this);
        }

        internal override void Begin()
        {
            _begin?.Invoke();
        }

        internal override void Goto(float time)
        {
            if (!TargetDestroyed)
            {
                _apply(Progress(time));
            }
        }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<Tween> _children = new List<Tween>();
        private float _lastStart;

        internal Sequence()
        {
            ease = Ease.Linear;
            TweenRunner.Add(this);
        }

        internal void Add(Tween tween, float start)
        {
            TweenRunner.Remove(tween);
            tween.sequence = this;
            tween.startInSequence = start;
            _lastStart = start;
            _children.Add(tween);
            duration = Math.Max(duration, start + tween.FullDuration);
        }

        internal float LastStart => _lastStart;

        internal override void Goto(float time)
        {
            // With a single loop the sequence's own ease is not applied in this stub, unlike
            // DOTween, which eases a sequence's whole time line; only with more loops does the
            // time pass through Progress and its ease.
            float local = loops == 1 ? time : Progress(time) * duration;
            foreach (Tween child in _children)
            {
                if (!child.active || local < child.startInSequence)
                {
                    continue;
                }
                child.EnsureStarted();
                float childTime = Math.Min(local - child.startInSequence, child.FullDuration);
                child.Goto(childTime);
                if (childTime >= child.FullDuration && !child.completed)
                {
                    child.Finish();
                }
            }
        }
    }
}
