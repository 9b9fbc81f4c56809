// Stand-in for DOTween (DG.Tweening): DOTween.Sequence and the hidden persistent object whose
// Update plays every root tween by the engine's frame time, as DOTween does in Unity.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> playing = new List<Tween>();
        private static DOTweenComponent driver;

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        /// <summary>
        /// Every new tween starts as a root tween that plays by itself. If the driver's object was
        /// destroyed (the engine was reset), the old world's tweens are dropped and a new driver is
        /// made.
        /// </summary>
        internal static void Add(Tween t)
        {
            if (driver == null)
            {
                if (!ReferenceEquals(driver, null))
                {
                    foreach (Tween old in playing)
                    {
                        old.isKilled = true;
                    }
                    playing.Clear();
                }
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<DOTweenComponent>();
            }
            playing.Add(t);
        }

        internal static void Remove(Tween t)
        {
            playing.Remove(t);
        }

        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            // Callbacks may create or kill tweens, so the frame works on a copy.
            foreach (Tween t in playing.ToArray())
            {
                if (!t.isKilled && t.parent == null)
                {
                    t.Advance(t.isIndependentUpdate ? unscaledDeltaTime : deltaTime);
                }
            }
        }
    }

    internal class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            DOTween.Update(Time.deltaTime, Time.unscaledDeltaTime);
        }
    }
}
