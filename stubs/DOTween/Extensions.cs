// Stand-in for DOTween (DG.Tweening): the settings extensions (OnComplete, SetUpdate, SetDelay,
// SetEase) and the shortcut extensions the scripts use (DOScale, DOPath, DOFade, DOAnchorPosY).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>
        /// isIndependentUpdate plays the tween on unscaled time.
        /// </summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        /// <summary>
        /// Must be set before the tween goes into a sequence, where it shifts the tween's start.
        /// </summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.localScale;
                return e => target.localScale = start + (endValue - start) * e;
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>
        /// Moves along the waypoints at an even speed by length, starting from the position the
        /// target has when the tween starts. CatmullRom paths are also walked as straight segments.
        /// </summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration,
            PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10,
            Color? gizmoColor = null)
        {
            // This stub ignores resolution, which in DOTween sets how finely a CatmullRom path is
            // divided, and gizmoColor, which DOTween uses only to draw the path in the editor.
            return new Tweener(target, duration, () =>
            {
                var points = new Vector3[path.Length + 1];
                points[0] = target.position;
                Array.Copy(path, 0, points, 1, path.Length);
                var lengths = new float[points.Length];
                for (int i = 1; i < points.Length; i++)
                {
                    lengths[i] = lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]);
                }
                float total = lengths[points.Length - 1];
                return e => target.position = PointAt(points, lengths, total * e);
            });
        }

        private static Vector3 PointAt(Vector3[] points, float[] lengths, float distance)
        {
            for (int i = 1; i < points.Length; i++)
            {
                if (distance <= lengths[i] || i == points.Length - 1)
                {
                    float segment = lengths[i] - lengths[i - 1];
                    float t = segment > 0 ? (distance - lengths[i - 1]) / segment : 1f;
                    return points[i - 1] + (points[i] - points[i - 1]) * t;
                }
            }
            return points[0];
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float start = target.color.a;
                return e =>
                {
                    Color c = target.color;
                    c.a = start + (endValue - start) * e;
                    target.color = c;
                };
            });
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration,
            bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                float start = target.anchoredPosition.y;
                return e =>
                {
                    Vector2 p = target.anchoredPosition;
                    p.y = start + (endValue - start) * e;
                    if (snapping)
                    {
                        p.y = (float)Math.Round(p.y);
                    }
                    target.anchoredPosition = p;
                };
            });
        }
    }
}
