// Stand-in for DOTween (DG.Tweening): a small working tween engine covering what the game calls.
// Tweens advance each frame from a hidden driver behaviour on a "[DOTween]" object made lazily;
// values move over the duration (eased, with loops) and callbacks fire at the end.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    using DG.Tweening.Core;

    /// <summary>
    /// Only Fast exists in this stub, unlike DOTween, which also has FastBeyond360 and the
    /// WorldAxisAdd and LocalAxisAdd modes.
    /// </summary>
    public enum RotateMode { Fast }
    // The eases the game sets, and OutQuad, the default.
    public enum Ease { OutQuad, InCubic }

    public abstract class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal int loops = 1, curLoop;
        internal bool started, completed, killed;

        internal float Full => duration * (loops < 0 ? 1 : loops);
        internal abstract void Apply(float t);   // t: time within one loop, 0..duration
        internal virtual void NewLoop() { }

        // p: time from the start. Returns true when the tween has just completed.
        internal bool Goto(float p)
        {
            started = true;
            int max = duration <= 0 ? 1 : loops < 0 ? int.MaxValue : Math.Max(loops, 1);
            int li = duration > 0 ? (int)Math.Min(p / duration, int.MaxValue - 1) : max;
            float t = duration > 0 ? p - li * duration : 0;
            if (li >= max) { li = max - 1; t = duration; }
            if (li < curLoop) curLoop = li;
            while (curLoop < li) { Apply(duration); curLoop++; NewLoop(); }
            Apply(t);
            if (loops < 0 || p < duration * max) { completed = false; return false; }
            if (completed) return false;
            completed = true;
            return true;
        }

        internal void Advance(float dt)
        {
            if (killed) return;
            if (target is UnityEngine.Object o && o == null) { killed = true; return; }   // safe mode
            elapsed += dt;
            if (Goto(elapsed)) killed = true;
        }

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete && loops >= 0) Goto(Full);
            killed = true;
        }
    }

    public class Tweener : Tween
    {
        internal Ease ease = Ease.OutQuad;
        internal Action startup;
        internal Action<float> set;
        bool ready;
        internal override void Apply(float t)
        {
            if (!ready) { ready = true; startup(); }
            set(DOTween.Eval(ease, duration > 0 ? t / duration : 1));
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tw, TweenCallback cb)> items = new List<(float, Tween, TweenCallback)>();
        float prev = -1;

        // A nested tween is moved only when its position changes (its elapsed holds the last one).
        static void Go(Tween tw, float p) { if (tw.elapsed != p) { tw.elapsed = p; tw.Goto(p); } }
        internal override void NewLoop() { prev = -1; }
        internal override void Apply(float t)
        {
            for (int i = items.Count - 1; i >= 0; i--)
                if (items[i].tw != null && items[i].at > t && items[i].tw.started) Go(items[i].tw, 0);
            for (int i = 0; i < items.Count && !killed; i++)
            {
                var (at, tw, cb) = items[i];
                if (tw != null) { if (at <= t) Go(tw, Math.Min(t - at, tw.Full)); }
                else if ((prev < at && at <= t) || (t <= at && at < prev)) cb?.Invoke();
            }
            prev = t;
        }

        public Sequence Append(Tween t)
        {
            DOTween.running.Remove(t);
            if (t.loops < 0) t.loops = 1;
            t.elapsed = -1;
            items.Add((duration, t, null));
            duration += t.Full;
            return this;
        }
        public Sequence AppendCallback(TweenCallback cb) { items.Add((duration, null, cb)); return this; }
    }

    public delegate void TweenCallback();

    public static class DOTween
    {
        internal static List<Tween> running = new List<Tween>();
        static GameObject driver;

        internal sealed class DOTweenComponent : MonoBehaviour
        {
            void Update()
            {
                foreach (var t in running.ToArray())
                    t.Advance(Time.deltaTime);
                running.RemoveAll(t => t.killed);
            }
        }

        internal static T Add<T>(T t) where T : Tween
        {
            if (driver == null)
            {
                running = new List<Tween>();
                driver = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(driver);
                driver.AddComponent<DOTweenComponent>();
            }
            running.Add(t);
            return t;
        }

        internal static Tweener Make<T>(object target, Func<T> get, Action<T> set, T end, float d, Func<T, T, float, T> lerp)
        {
            var tw = new Tweener { target = target, duration = d };
            T from = default;
            tw.startup = () => from = get();
            tw.set = f => set(lerp(from, end, f));
            return Add(tw);
        }

        public static Sequence Sequence() => Add(new Sequence());

        public static Tweener To(DOGetter<Color> g, DOSetter<Color> s, Color end, float d) =>
            Make(null, () => g(), v => s(v), end, d, LerpC);

        public static int Kill(object target, bool complete = false)
        {
            int n = 0;
            foreach (var t in running.ToArray())
                if (!t.killed && Equals(t.target, target)) { t.Kill(complete); n++; }
            running.RemoveAll(t => t.killed);
            return n;
        }

        internal static Vector3 LerpV(Vector3 a, Vector3 b, float f) => a + (b - a) * f;
        internal static Color LerpC(Color a, Color b, float f) =>
            new Color(a.r + (b.r - a.r) * f, a.g + (b.g - a.g) * f, a.b + (b.b - a.b) * f, a.a + (b.a - a.a) * f);

        internal static float Eval(Ease e, float t) => e == Ease.InCubic ? (float)Math.Pow(t, 3) : 1 - (float)Math.Pow(1 - t, 2);
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// On a Sequence the ease is dropped in this stub, unlike DOTween, where an ease set on a
        /// Sequence shapes its whole timeline.
        /// </summary>
        public static T SetEase<T>(this T t, Ease e) where T : Tween { if (t is Tweener tw) tw.ease = e; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform tr, float end, float d) => tr.DOScale(Vector3.one * end, d);
        public static Tweener DOScale(this Transform tr, Vector3 end, float d) =>
            DOTween.Make(tr, () => tr.localScale, v => tr.localScale = v, end, d, DOTween.LerpV);
        public static Tweener DOMove(this Transform tr, Vector3 end, float d) =>
            DOTween.Make(tr, () => tr.position, v => tr.position = v, end, d, DOTween.LerpV);
        public static Tweener DOLocalMove(this Transform tr, Vector3 end, float d) =>
            DOTween.Make(tr, () => tr.localPosition, v => tr.localPosition = v, end, d, DOTween.LerpV);

        // Euler angles are tweened; Fast takes the shortest way round on each axis.
        public static Tweener DORotate(this Transform tr, Vector3 end, float d, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.Make(tr, () => tr.eulerAngles, v => tr.eulerAngles = v, end, d, (a, b, f) =>
            {
                b = a + new Vector3(Wrap(b.x - a.x), Wrap(b.y - a.y), Wrap(b.z - a.z));
                return a + (b - a) * f;
            });
        }
        static float Wrap(float x) { x %= 360; return x > 180 ? x - 360 : x <= -180 ? x + 360 : x; }

        public static Tweener DOColor(this Material m, Color end, float d) =>
            DOTween.Make(m, () => m.color, v => m.color = v, end, d, DOTween.LerpC);
        public static Tweener DOColor(this Material m, Color end, string property, float d) =>
            DOTween.Make(m, () => m.GetColor(property), v => m.SetColor(property, v), end, d, DOTween.LerpC);
        public static Tweener DOColor(this Graphic t, Color end, float d) =>
            DOTween.Make(t, () => t.color, v => t.color = v, end, d, DOTween.LerpC);

        public static int DOKill(this Component c, bool complete = false) => DOTween.Kill(c, complete);
        public static int DOKill(this Material m, bool complete = false) => DOTween.Kill(m, complete);
    }
}
