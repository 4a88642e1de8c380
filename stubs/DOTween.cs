// Stand-in for the DOTween plug-in: path tweens of a transform's position over scaled time.
// The path is drawn as straight segments between its points.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum PathType { Linear, CatmullRom }

    public enum PathMode { Ignore, Full3D }

    public enum Ease { Linear }

    public delegate void TweenCallback();

    public class Tweener
    {
        internal Transform target;
        internal Vector3[] points;
        internal float duration, elapsed, length;
        internal TweenCallback onComplete;

        public Tweener SetEase(Ease ease) => this;

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        // Moves along the path at an even speed; true once it has arrived.
        internal bool Advance()
        {
            elapsed += Time.deltaTime;
            float left = duration > 0 && elapsed < duration ? length * elapsed / duration : length;
            for (int i = 1; i < points.Length; i++)
            {
                Vector3 segment = points[i] - points[i - 1];
                float segmentLength = segment.magnitude;
                if (left <= segmentLength)
                {
                    target.position = points[i - 1] + segment * (segmentLength > 0 ? left / segmentLength : 0);
                    return elapsed >= duration;
                }
                left -= segmentLength;
            }
            target.position = points[points.Length - 1];
            return true;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// pathType and pathMode are not read here; DOTween would curve a CatmullRom path through
        /// its points rather than run straight between them.
        /// </summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D)
        {
            var points = new Vector3[path.Length + 1];
            points[0] = target.position;
            path.CopyTo(points, 1);
            var tween = new Tweener { target = target, points = points, duration = duration };
            for (int i = 1; i < points.Length; i++)
                tween.length += (points[i] - points[i - 1]).magnitude;
            TweenRunner.Add(tween);
            return tween;
        }
    }

    // Advances every tween in the Update of one object that survives scene loads.
    class TweenRunner : MonoBehaviour
    {
        static TweenRunner runner;
        static readonly List<Tweener> tweens = new List<Tweener>();

        internal static void Add(Tweener tween)
        {
            if (runner == null)
            {
                tweens.Clear();
                runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
                DontDestroyOnLoad(runner);
            }
            tweens.Add(tween);
        }

        void Update()
        {
            foreach (var tween in tweens.ToArray())
            {
                if (tween.target == null)
                    tweens.Remove(tween);
                else if (tween.Advance())
                {
                    tweens.Remove(tween);
                    tween.onComplete?.Invoke();
                }
            }
        }
    }
}
