// Stand-in for the DOTween tweening library (DG.Tweening): float tweens and sequences, advanced every
// frame by Time.deltaTime from an updater object of their own, as the library does.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal TweenCallback onComplete;
        bool done;

        // Spends up to dt on this tween; true when it has reached its end, dt then holds the rest.
        internal abstract bool Run(ref float dt);

        /// <summary>
        /// Jumps to the end and runs OnComplete.
        /// </summary>
        public void Complete()
        {
            if (done)
                return;
            float all = float.PositiveInfinity;
            Run(ref all);
            Finish();
        }

        internal void Finish()
        {
            done = true;
            DOTweenUpdater.Stop(this);
            onComplete?.Invoke();
        }
    }

    public sealed class Tweener : Tween
    {
        readonly DOGetter<float> getter;
        readonly DOSetter<float> setter;
        readonly float endValue;
        readonly float duration;
        float startValue;
        float elapsed;
        bool started;

        internal Tweener(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
        }

        internal override bool Run(ref float dt)
        {
            if (!started && getter != null)
                startValue = getter();
            started = true;
            float step = System.Math.Min(dt, duration - elapsed);
            elapsed += step;
            dt -= step;
            // Values move in a straight line in this stub. DOTween's tweens default to an OutQuad
            // ease, so in-between values differ, though start and end values match.
            setter?.Invoke(elapsed >= duration ? endValue : startValue + (endValue - startValue) * elapsed / duration);
            return elapsed >= duration;
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<Tween> steps = new List<Tween>();
        int current;

        public Sequence Append(Tween t)
        {
            DOTweenUpdater.Stop(t);
            steps.Add(t);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            steps.Add(new Tweener(null, null, 0f, interval));
            return this;
        }

        internal override bool Run(ref float dt)
        {
            while (current < steps.Count && steps[current].Run(ref dt))
                current++;
            return current >= steps.Count;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return DOTweenUpdater.Play(new Tweener(getter, setter, endValue, duration));
        }

        public static Sequence Sequence()
        {
            return DOTweenUpdater.Play(new Sequence());
        }
    }

    class DOTweenUpdater : MonoBehaviour
    {
        static DOTweenUpdater instance;
        readonly List<Tween> playing = new List<Tween>();

        internal static T Play<T>(T tween) where T : Tween
        {
            if (!instance)
                instance = new GameObject("[DOTween]").AddComponent<DOTweenUpdater>();
            instance.playing.Add(tween);
            return tween;
        }

        internal static void Stop(Tween tween)
        {
            if (instance)
                instance.playing.Remove(tween);
        }

        void Update()
        {
            foreach (Tween tween in playing.ToArray())
            {
                float dt = Time.deltaTime;
                if (playing.Contains(tween) && tween.Run(ref dt))
                    tween.Finish();
            }
        }
    }
}
