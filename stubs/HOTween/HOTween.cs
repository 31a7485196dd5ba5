// Replacement for the HOTween tweening library, own code written from its callers in src/: tweens
// float and Vector3 properties or fields by name, with a delay, an ease and a completion call.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween.Core
{
    public class TweenDelegate
    {
        public delegate void TweenCallback();
    }
}

namespace Holoville.HOTween
{
    /// <summary>
    /// Only four ease types exist here, while the HOTween library offers many more, such as linear,
    /// sine, quad and bounce curves. An unlisted value cast to EaseType takes the cubic ease-out
    /// formula in Ease.
    /// </summary>
    public enum EaseType { EaseOutCubic, EaseInOutCubic, EaseOutElastic, EaseOutBack }

    public class TweenParms
    {
        internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
        internal EaseType ease = EaseType.EaseOutCubic;
        internal float delay;
        internal TweenDelegate.TweenCallback onComplete;

        public TweenParms Prop(string name, object endValue)
        {
            props.Add(new KeyValuePair<string, object>(name, endValue));
            return this;
        }

        public TweenParms Ease(EaseType easeType) { ease = easeType; return this; }
        public TweenParms Delay(float seconds) { delay = seconds; return this; }
        public TweenParms OnComplete(TweenDelegate.TweenCallback callback) { onComplete = callback; return this; }
    }

    /// <summary>One running tween: each property goes from its value when the delay ends to its end value.</summary>
    public class Tweener
    {
        internal object target;
        internal float duration, elapsed;
        internal TweenParms parms;
        internal object[] startValues;
        internal bool killed;

        /// <summary>Advances by deltaTime; true once the tween has ended.</summary>
        internal bool Advance(float deltaTime)
        {
            elapsed += deltaTime;
            if (elapsed < parms.delay) return false;
            if (startValues == null)
            {
                startValues = new object[parms.props.Count];
                for (int i = 0; i < startValues.Length; i++) startValues[i] = Get(parms.props[i].Key);
            }
            float t = duration > 0 ? Math.Min(1, (elapsed - parms.delay) / duration) : 1;
            float e = Ease(parms.ease, t);
            for (int i = 0; i < startValues.Length; i++)
            {
                object end = parms.props[i].Value;
                if (end is Vector3)
                {
                    Vector3 from = (Vector3)startValues[i];
                    Set(parms.props[i].Key, from + ((Vector3)end - from) * e);
                }
                else
                {
                    float from = Convert.ToSingle(startValues[i]);
                    Set(parms.props[i].Key, from + (Convert.ToSingle(end) - from) * e);
                }
            }
            return t >= 1;
        }

        internal static float Ease(EaseType ease, float t)
        {
            switch (ease)
            {
                case EaseType.EaseInOutCubic:
                    return t < 0.5f ? 4 * t * t * t : 1 - (float)Math.Pow(2 - 2 * t, 3) / 2;
                case EaseType.EaseOutElastic:
                    return t <= 0 || t >= 1 ? t : (float)(Math.Pow(2, -10 * t) * Math.Sin((10 * t - 0.75) * 2 * Math.PI / 3) + 1);
                case EaseType.EaseOutBack:
                    return 1 + 2.70158f * (float)Math.Pow(t - 1, 3) + 1.70158f * (float)Math.Pow(t - 1, 2);
                default:
                    return 1 - (float)Math.Pow(1 - t, 3);
            }
        }

        private object Get(string name)
        {
            PropertyInfo p = target.GetType().GetProperty(name);
            return p != null ? p.GetValue(target) : target.GetType().GetField(name).GetValue(target);
        }

        private void Set(string name, object value)
        {
            PropertyInfo p = target.GetType().GetProperty(name);
            if (p != null) p.SetValue(target, value);
            else target.GetType().GetField(name).SetValue(target, value);
        }
    }

    public static class HOTween
    {
        private static readonly List<Tweener> tweens = new List<Tweener>();
        private static GameObject runner;

        static HOTween()
        {
            Engine.Cleared += () => { tweens.Clear(); runner = null; };
        }

        public static Tweener To(object target, float duration, TweenParms parms)
        {
            if (runner == null)
            {
                runner = new GameObject("HOTween");
                runner.AddComponent<TweenRunner>();
            }
            Tweener tween = new Tweener { target = target, duration = duration, parms = parms };
            tweens.Add(tween);
            return tween;
        }

        /// <summary>Stops the target's tweens without their completion calls.</summary>
        public static int Kill(object target)
        {
            int count = 0;
            foreach (Tweener tween in tweens.ToArray())
            {
                if (tween.target != target) continue;
                tween.killed = true;
                tweens.Remove(tween);
                count++;
            }
            return count;
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tweener tween in tweens.ToArray())
            {
                if (tween.killed || !tween.Advance(deltaTime)) continue;
                tweens.Remove(tween);
                if (tween.parms.onComplete != null) tween.parms.onComplete();
            }
        }
    }

    /// <summary>Advances the tweens each frame, from a GameObject of HOTween's own.</summary>
    internal class TweenRunner : MonoBehaviour
    {
        private void Update() { HOTween.Update(Time.deltaTime); }
    }
}
