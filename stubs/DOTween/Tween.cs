// Stand-in for DOTween (DG.Tweening): Tween, Tweener and Sequence. A tween's timeline runs from 0
// to its duration; a root tween is advanced by the driver, a nested one by its sequence.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal float delay;
        internal Ease ease;
        internal bool isIndependentUpdate;
        internal TweenCallback onComplete;
        internal Sequence parent;
        internal bool isComplete;
        internal bool isKilled;
        // Kept in double so that, frame after frame, a callback at 1.6 s is reached after 1.6 s
        // of frames and not one frame later.
        private double elapsed;

        internal Tween(Ease defaultEase)
        {
            ease = defaultEase;
            DOTween.Add(this);
        }

        internal abstract float Duration { get; }

        /// <summary>
        /// Moves the tween to the given time (0 to Duration, delay excluded), applying its values
        /// and firing what it passes; reaching the end completes it.
        /// </summary>
        internal abstract void Goto(float position);

        /// <summary>
        /// Kills a root tween. With complete it first jumps to the end, firing the callbacks it has
        /// not fired yet and OnComplete; without, nothing more fires. A tween inside a sequence is
        /// controlled by that sequence and is left alone, as in DOTween.
        /// </summary>
        public void Kill(bool complete = false)
        {
            if (isKilled || parent != null)
            {
                return;
            }
            if (complete && !isComplete)
            {
                Goto(Duration);
            }
            isKilled = true;
            DOTween.Remove(this);
        }

        internal void Advance(float deltaTime)
        {
            elapsed += deltaTime;
            float position = (float)(elapsed - delay);
            if (position < 0)
            {
                return;
            }
            Goto(Math.Min(position, Duration));
            if (isComplete)
            {
                Kill();
            }
        }

        internal void Complete()
        {
            isComplete = true;
            Fire(onComplete);
        }

        /// <summary>
        /// As in DOTween's safe mode, an error inside a callback is logged and the tweens go on.
        /// </summary>
        internal static void Fire(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: an error inside a tween callback was taken care of: " + e);
            }
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutBack:
                    const float overshoot = 1.70158f;
                    t -= 1;
                    return t * t * ((overshoot + 1) * t + overshoot) + 1;
                default:
                    return -t * (t - 2);
            }
        }
    }

    /// <summary>
    /// A tween of one target's values. The start values are read when the tween starts, as in
    /// DOTween; a destroyed target stops it (a root one is killed), as safe mode does.
    /// </summary>
    public class Tweener : Tween
    {
        private readonly UnityEngine.Object target;
        private readonly float duration;
        private readonly Func<Action<float>> startup;
        private Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> startup)
            : base(Ease.OutQuad)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
        }

        internal override float Duration
        {
            get { return duration; }
        }

        internal override void Goto(float position)
        {
            if (isComplete || position < 0)
            {
                return;
            }
            if (target == null)
            {
                Kill();
                return;
            }
            if (apply == null)
            {
                apply = startup();
            }
            float t = duration > 0 ? Math.Min(position / duration, 1f) : 1f;
            apply(Evaluate(ease, t));
            if (position >= duration)
            {
                Complete();
            }
        }
    }

    /// <summary>
    /// A timeline of tweens and callbacks. Items are kept in order of their start so a frame
    /// passing several of them handles them in time order.
    /// </summary>
    public sealed class Sequence : Tween
    {
        private class Item
        {
            public float start;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }

        private readonly List<Item> items = new List<Item>();
        private float duration;
        private float lastInsertTime;

        internal Sequence() : base(Ease.Linear)
        {
        }

        internal override float Duration
        {
            get { return duration; }
        }

        public Sequence Append(Tween t)
        {
            return Insert(duration, t);
        }

        public Sequence Join(Tween t)
        {
            return Insert(lastInsertTime, t);
        }

        /// <summary>
        /// The tween is then controlled by this sequence only. Its delay shifts its own start;
        /// a later Join still lines up with atPosition.
        /// </summary>
        public Sequence Insert(float atPosition, Tween t)
        {
            if (t == null || t == this || t.parent != null || t.isKilled)
            {
                return this;
            }
            DOTween.Remove(t);
            t.parent = this;
            lastInsertTime = atPosition;
            Add(new Item { start = atPosition + t.delay, tween = t });
            duration = Math.Max(duration, atPosition + t.delay + t.Duration);
            return this;
        }

        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            lastInsertTime = atPosition;
            Add(new Item { start = atPosition, callback = callback });
            duration = Math.Max(duration, atPosition);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            lastInsertTime = duration;
            duration += interval;
            return this;
        }

        private void Add(Item item)
        {
            int index = items.Count;
            while (index > 0 && items[index - 1].start > item.start)
            {
                index--;
            }
            items.Insert(index, item);
        }

        internal override void Goto(float position)
        {
            if (isComplete || position < 0)
            {
                return;
            }
            float time = position;
            if (ease != Ease.Linear && duration > 0)
            {
                time = Math.Min(duration * Evaluate(ease, Math.Min(position / duration, 1f)), duration);
            }
            foreach (Item item in items.ToArray())
            {
                // A callback may have killed this sequence (or completed it through Kill(true)).
                if (isKilled || isComplete)
                {
                    return;
                }
                if (time < item.start)
                {
                    continue;
                }
                if (item.tween != null)
                {
                    item.tween.Goto(Math.Min(time - item.start, item.tween.Duration));
                }
                else if (!item.fired)
                {
                    item.fired = true;
                    Fire(item.callback);
                }
            }
            if (!isKilled && !isComplete && position >= duration)
            {
                Complete();
            }
        }
    }
}
