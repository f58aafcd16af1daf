// Stand-in for the DOTween tweening library (DG.Tweening): a path tween that moves a transform
// through its points along a Catmull-Rom curve at constant speed, advanced by the engine's frames.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum PathType { CatmullRom }

    public enum PathMode { Ignore }

    public enum Ease { Linear }

    public class Tween
    {
        internal object target;
        internal float duration;
        internal float elapsed;
        internal Ease ease;
    }

    public class Tweener : Tween
    {
        internal Transform transform;
        internal readonly List<Vector3> points = new List<Vector3>();
        internal readonly List<float> distances = new List<float>();

        internal void Step()
        {
            elapsed += Time.deltaTime;
            // Speed is constant and the ease set by SetEase is never read, unlike DOTween, which
            // applies the chosen ease.
            float along = distances[distances.Count - 1] * System.Math.Min(elapsed / duration, 1f);
            int i = 1;
            while (i < points.Count - 1 && distances[i] < along)
                i++;
            float span = distances[i] - distances[i - 1];
            float f = span > 0f ? (along - distances[i - 1]) / span : 1f;
            transform.position = points[i - 1] + (points[i] - points[i - 1]) * f;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tweener> tweens = new List<Tweener>();

        static DOTween()
        {
            Engine.FrameEnded += () =>
            {
                foreach (Tweener t in tweens.ToArray())
                {
                    t.Step();
                    if (t.elapsed >= t.duration)
                        tweens.Remove(t);
                }
            };
            Engine.Resetting += () => tweens.Clear();
        }

        /// <summary>
        /// Stops the target's tweens where they are.
        /// </summary>
        public static int Kill(object target)
        {
            return tweens.RemoveAll(t => t.target == target);
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// The path starts where the transform is; each stretch of the curve is sampled resolution
        /// times.
        /// </summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution)
        {
            List<Vector3> way = new List<Vector3> { target.position };
            foreach (Vector3 point in path)
                if (Vector3.Distance(point, way[way.Count - 1]) > 0f)
                    way.Add(point);
            Tweener tween = new Tweener { target = target, transform = target, duration = duration };
            tween.points.Add(way[0]);
            tween.distances.Add(0f);
            for (int i = 0; i < way.Count - 1; i++)
            {
                Vector3 p0 = way[i > 0 ? i - 1 : i];
                Vector3 p1 = way[i];
                Vector3 p2 = way[i + 1];
                Vector3 p3 = way[i + 2 < way.Count ? i + 2 : i + 1];
                for (int s = 1; s <= resolution; s++)
                {
                    float t = (float)s / resolution;
                    Vector3 point = (p1 * 2f + (p2 - p0) * t + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * (t * t) + (p1 * 3f - p0 - p2 * 3f + p3) * (t * t * t)) * 0.5f;
                    tween.distances.Add(tween.distances[tween.distances.Count - 1] + Vector3.Distance(point, tween.points[tween.points.Count - 1]));
                    tween.points.Add(point);
                }
            }
            DOTween.tweens.Add(tween);
            return tween;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>
        /// For a coroutine: waits out the rest of the tween.
        /// </summary>
        public static YieldInstruction WaitForCompletion(this Tween t)
        {
            // Waits the time left at the moment of the call, so killing the tween does not end the
            // wait early, unlike DOTween, whose wait also ends when the tween is killed.
            return new WaitForSeconds(t.duration - t.elapsed);
        }
    }
}
