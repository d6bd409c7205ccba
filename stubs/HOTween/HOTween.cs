// Stand-in for the HOTween tweening library (outside code): tweens that move a Vector3 property of
// their target along a path of points, linearly, at a speed or over a duration, frame by frame,
// turning a Transform along the path when asked, and call back when they end.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Plugins;
using UnityEngine;

namespace Holoville.HOTween
{
    public enum EaseType
    {
        Linear
    }

    public enum PathType
    {
        Linear
    }

    /// <summary>Linear is the only ease, so Ease keeps nothing.</summary>
    public class TweenParms
    {
        internal string Property;
        internal PlugVector3Path Path;
        internal bool IsSpeedBased;
        internal Action Completed;

        public TweenParms Prop(string propertyName, PlugVector3Path path)
        {
            Property = propertyName;
            Path = path;
            return this;
        }

        public TweenParms Ease(EaseType easeType)
        {
            return this;
        }

        public TweenParms SpeedBased()
        {
            IsSpeedBased = true;
            return this;
        }

        public TweenParms OnComplete(Action callback)
        {
            Completed = callback;
            return this;
        }
    }

    public class Tweener
    {
        private readonly object _target;
        private readonly PropertyInfo _property;
        private readonly TweenParms _parms;
        private readonly float _duration;
        private float _elapsed;

        internal Tweener(object target, float duration, TweenParms parms)
        {
            _target = target;
            _parms = parms;
            _property = target.GetType().GetProperty(parms.Property);
            // Speed based, the number given is units a second along the path.
            _duration = parms.IsSpeedBased ? parms.Path.Length / duration : duration;
        }

        /// <summary>Moves the target on by the time passed; true once the tween has ended.</summary>
        internal bool Update(float deltaTime)
        {
            _elapsed += deltaTime;
            float t = _duration > 0 ? Mathf.Clamp01(_elapsed / _duration) : 1f;
            Vector3 direction;
            _property.SetValue(_target, _parms.Path.GetPoint(t, out direction), null);
            var transform = _target as Transform;
            if (_parms.Path.Orient && transform != null && direction != Vector3.zero)
                transform.rotation = Quaternion.LookRotation(direction);
            if (t < 1f)
                return false;
            if (_parms.Completed != null)
                _parms.Completed();
            return true;
        }
    }

    public static class HOTween
    {
        private static readonly List<Tweener> Tweens = new List<Tweener>();
        private static TweenRunner _runner;

        public static Tweener To(object target, float duration, TweenParms parms)
        {
            if (_runner == null)
            {
                Tweens.Clear();
                _runner = new GameObject("HOTween").AddComponent<TweenRunner>();
                UnityEngine.Object.DontDestroyOnLoad(_runner);
            }
            var tweener = new Tweener(target, duration, parms);
            Tweens.Add(tweener);
            return tweener;
        }

        public static void Kill(Tweener tweener)
        {
            Tweens.Remove(tweener);
        }

        /// <summary>Runs the tweens on each frame, as the library's own object in the scene does.</summary>
        private class TweenRunner : MonoBehaviour
        {
            private void Update()
            {
                foreach (Tweener tweener in Tweens.ToArray())
                {
                    if (Tweens.Contains(tweener) && tweener.Update(Time.deltaTime))
                        Tweens.Remove(tweener);
                }
            }
        }
    }
}

namespace Holoville.HOTween.Plugins
{
    /// <summary>Straight legs between the points (Linear is the only path type).</summary>
    public class PlugVector3Path
    {
        private readonly Vector3[] _points;
        internal bool Orient;

        public PlugVector3Path(Vector3[] path, PathType pathType)
        {
            _points = path;
        }

        public PlugVector3Path OrientToPath()
        {
            Orient = true;
            return this;
        }

        internal float Length
        {
            get
            {
                float length = 0f;
                for (int i = 1; i < _points.Length; i++)
                    length += Vector3.Distance(_points[i - 1], _points[i]);
                return length;
            }
        }

        /// <summary>The point at share t of the path's length, and the way of the leg it lies on.</summary>
        internal Vector3 GetPoint(float t, out Vector3 direction)
        {
            float distance = t * Length;
            direction = Vector3.zero;
            for (int i = 1; i < _points.Length; i++)
            {
                Vector3 leg = _points[i] - _points[i - 1];
                direction = leg.normalized;
                if (distance <= leg.magnitude || i == _points.Length - 1)
                    return _points[i - 1] + direction * Mathf.Min(distance, leg.magnitude);
                distance -= leg.magnitude;
            }
            return _points[0];
        }
    }
}
