// Replacement for the DOTween tweening library (DG.Tweening): only the members the game calls,
// written from those callers. Tweens interpolate over the engine stand-in's frames, on scaled time
// unless SetUpdate(true) or a DelayedCall that ignores timeScale, and fire their callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Restart, Yoyo }

    public class Tween
    {
        internal object id;
        internal float duration, elapsed;
        internal bool independentUpdate;
        internal int loops = 1;
        internal LoopType loopType;
        internal Action<float> apply;
        internal TweenCallback onComplete;

        internal bool Advance(float seconds)
        {
            elapsed += seconds;
            bool done = loops >= 0 && elapsed >= duration * loops;
            Goto(done ? duration * loops : elapsed);
            if (done && onComplete != null) onComplete();
            return !done;
        }

        internal void Goto(float time)
        {
            if (apply == null) return;
            if (duration <= 0) { apply(1); return; }
            int loop = (int)(time / duration);
            float p = time / duration - loop;
            if (loops >= 0 && loop >= loops) { loop = loops - 1; p = 1; }
            apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - p : p);
        }
    }

    public class Sequence : Tween
    {
        List<Tween> items = new List<Tween>();

        public Sequence()
        {
            apply = p =>
            {
                float time = p * duration, start = 0;
                foreach (Tween item in items)
                {
                    if (time >= start) item.Goto(Math.Min(time - start, item.duration));
                    start += item.duration;
                }
            };
        }

        public Sequence Append(Tween tween)
        {
            DOTween.running.Remove(tween);
            items.Add(tween);
            duration += tween.duration;
            return this;
        }
    }

    public static class DOTween
    {
        internal static List<Tween> running = new List<Tween>();
        static DOTweenComponent driver;

        internal static T Add<T>(T tween) where T : Tween
        {
            if (driver == null)
            {
                running.Clear();
                driver = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
                UnityEngine.Object.DontDestroyOnLoad(driver);
            }
            running.Add(tween);
            return tween;
        }

        public static Sequence Sequence() { return Add(new Sequence()); }

        public static int Kill(object id)
        {
            return running.RemoveAll(t => Equals(t.id, id));
        }

        internal static void Update()
        {
            foreach (Tween t in running.ToArray())
            {
                if (running.Contains(t) && !t.Advance(t.independentUpdate ? Time.unscaledDeltaTime : Time.deltaTime)) running.Remove(t);
            }
        }
    }

    public class DOTweenComponent : MonoBehaviour
    {
        void Update() { DOTween.Update(); }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return DOTween.Add(new Tween { duration = delay, onComplete = callback, independentUpdate = ignoreTimeScale });
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independentUpdate = isIndependentUpdate; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
    }

    public static class ShortcutExtensions
    {
        static Tween To<V>(float duration, Func<V> getter, Action<V> setter, V endValue, Func<V, V, float, V> lerp)
        {
            bool started = false;
            V start = default(V);
            return DOTween.Add(new Tween { duration = duration, apply = p =>
            {
                if (!started) { start = getter(); started = true; }
                // Progress goes straight into lerp, so tweens in this stub move linearly, unlike
                // DOTween, whose default ease is OutQuad.
                setter(lerp(start, endValue, p));
            } });
        }

        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(duration, () => target.position, v => target.position = v, endValue, Vector3.Lerp);
        }

        public static Tween DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return To(duration, () => target.rotation, v => target.rotation = v, Quaternion.Euler(endValue), Quaternion.Slerp);
        }

        public static Tween DOColor(this Light target, Color endValue, float duration)
        {
            return To(duration, () => target.color, v => target.color = v, endValue, Color.Lerp);
        }
    }
}
