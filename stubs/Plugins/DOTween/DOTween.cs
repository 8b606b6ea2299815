// Stand-in for DOTween's core types (DG.Tweening): tweens and sequences that run over the engine's simulated time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InCubic,
        OutCubic,
        InBounce,
        OutBounce,
    }

    /// <summary>
    /// A tween or sequence. Goto moves it to a time (its delay included); once the time reaches its
    /// end it shows the end value and calls OnComplete, once.
    /// </summary>
    public abstract class Tween
    {
        internal float delay;
        internal Ease ease = Ease.Linear;
        internal TweenCallback onComplete;
        internal float time;
        internal bool started;
        internal bool completed;

        internal abstract float Duration { get; }
        internal abstract bool TargetGone { get; }
        // Reads the start value: a tween starts from wherever its target is when its delay runs out.
        internal abstract void Begin();
        internal abstract void Apply(float progress);

        internal void Goto(float at)
        {
            if (completed)
                return;
            float run = at - delay;
            if (run < 0f)
                return;
            if (!started)
            {
                started = true;
                Begin();
            }
            bool end = run >= Duration;
            Apply(end ? 1f : Eased(run / Duration));
            if (end)
            {
                completed = true;
                if (onComplete != null)
                    onComplete();
            }
        }

        private float Eased(float p)
        {
            switch (ease)
            {
                case Ease.InCubic:
                    return p * p * p;
                case Ease.OutCubic:
                    return 1f - (1f - p) * (1f - p) * (1f - p);
                case Ease.InBounce:
                    return 1f - Bounce(1f - p);
                case Ease.OutBounce:
                    return Bounce(p);
                default:
                    return p;
            }
        }

        // Robert Penner's bounce curve: four falling arcs that land on 1.
        private static float Bounce(float p)
        {
            if (p < 1f / 2.75f)
                return 7.5625f * p * p;
            if (p < 2f / 2.75f)
            {
                p -= 1.5f / 2.75f;
                return 7.5625f * p * p + 0.75f;
            }
            if (p < 2.5f / 2.75f)
            {
                p -= 2.25f / 2.75f;
                return 7.5625f * p * p + 0.9375f;
            }
            p -= 2.625f / 2.75f;
            return 7.5625f * p * p + 0.984375f;
        }
    }

    /// <summary>
    /// Tweens one value of a target. The setup reads the start value and answers the setter that
    /// shows a progress from 0 (start) to 1 (end).
    /// </summary>
    public class Tweener : Tween
    {
        private readonly UnityEngine.Object mTarget;
        private readonly float mDuration;
        private readonly Func<Action<float>> mSetup;
        private Action<float> mApply;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> setup)
        {
            mTarget = target;
            mDuration = duration;
            mSetup = setup;
        }

        internal UnityEngine.Object Target { get { return mTarget; } }
        internal override float Duration { get { return mDuration; } }
        internal override bool TargetGone { get { return mTarget == null; } }
        internal override void Begin() { mApply = mSetup(); }
        internal override void Apply(float progress) { mApply(progress); }
    }

    /// <summary>
    /// Tweens and intervals played one after another.
    /// </summary>
    public class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> mItems = new List<KeyValuePair<float, Tween>>();
        private float mEnd;

        internal void Add(Tween tween)
        {
            DOTween.Remove(tween);
            mItems.Add(new KeyValuePair<float, Tween>(mEnd, tween));
            mEnd += tween.delay + tween.Duration;
        }

        internal void AddInterval(float interval)
        {
            mEnd += interval;
        }

        internal override float Duration { get { return mEnd; } }
        internal override bool TargetGone { get { return mItems.Exists(item => item.Value.TargetGone); } }
        internal override void Begin() { }

        internal override void Apply(float progress)
        {
            float at = progress >= 1f ? float.PositiveInfinity : progress * mEnd;
            foreach (KeyValuePair<float, Tween> item in mItems)
            {
                if (at >= item.Key)
                    item.Value.Goto(at - item.Key);
            }
        }
    }

    /// <summary>
    /// Runs the tweens: each engine frame moves every running tween on by Time.deltaTime. A tween
    /// whose target was destroyed is dropped without its OnComplete.
    /// </summary>
    public static class DOTween
    {
        private static readonly List<Tween> sRunning = new List<Tween>();

        static DOTween()
        {
            Engine.Frame += Update;
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        /// <summary>
        /// Jumps every running tween to its end and calls its OnComplete. Tweens started by those
        /// callbacks keep running.
        /// </summary>
        public static int CompleteAll(bool withCallbacks = false)
        {
            Tween[] tweens = sRunning.ToArray();
            sRunning.Clear();
            int count = 0;
            foreach (Tween tween in tweens)
            {
                if (tween.completed || tween.TargetGone)
                    continue;
                tween.Goto(float.PositiveInfinity);
                count++;
            }
            return count;
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            sRunning.Add(tween);
            return tween;
        }

        internal static void Remove(Tween tween)
        {
            sRunning.Remove(tween);
        }

        // Stops the running tweens of a target where they are, without their OnComplete.
        internal static int Kill(UnityEngine.Object target)
        {
            return sRunning.RemoveAll(t => t is Tweener && ReferenceEquals(((Tweener)t).Target, target));
        }

        private static void Update()
        {
            float dt = Time.deltaTime;
            foreach (Tween tween in sRunning.ToArray())
            {
                if (!sRunning.Contains(tween))
                    continue;
                if (tween.TargetGone)
                {
                    sRunning.Remove(tween);
                    continue;
                }
                tween.time += dt;
                tween.Goto(tween.time);
                if (tween.completed)
                    sRunning.Remove(tween);
            }
        }
    }
}
