// Replacement of the DOTween tween library (namespace DG.Tweening), written for this project from the
// calls the game makes: tweens advance by Time.deltaTime in the Update of a hidden kept object.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);
    public delegate void TweenCallback();

    public enum Ease { Linear, InQuad, OutQuad, OutBack, InOutBack, InFlash, OutFlash }

    public enum LoopType { Restart, Yoyo }

    public class Tween
    {
        internal object m_Target;
        internal float m_Delay, m_Duration, m_Elapsed;
        internal Ease m_Ease = Ease.OutQuad;
        internal int m_Loops = 1, m_Done;
        internal LoopType m_LoopType;
        internal bool m_AutoKill = true, m_Started, m_Complete, m_Killed;
        internal TweenCallback m_OnComplete;
        /// <summary>Takes the start value, when the tween starts after its delay.</summary>
        internal Action m_Begin;
        internal Action<float> m_Apply;

        internal virtual bool Holds(object target) => m_Target == target;
        internal virtual bool TargetDestroyed => m_Target is UnityEngine.Object obj && !obj;
        internal float FullDuration => m_Delay + m_Duration * Math.Max(m_Loops, 1);

        /// <summary>Counts the delay down: false while it lasts, else dt is the time past it.</summary>
        internal bool PastDelay(ref float dt)
        {
            if (m_Started) return true;
            m_Delay -= dt;
            if (m_Delay > 0) return false;
            dt = -m_Delay;
            m_Started = true;
            m_Begin?.Invoke();
            return true;
        }

        /// <summary>Advances by dt; true once complete.</summary>
        internal virtual bool Step(float dt)
        {
            if (!PastDelay(ref dt)) return false;
            m_Elapsed += dt;
            while (m_Duration > 0 && m_Elapsed >= m_Duration && (m_Loops < 0 || m_Done + 1 < m_Loops))
            {
                m_Elapsed -= m_Duration;
                m_Done++;
            }
            if (m_Elapsed < m_Duration)
            {
                Apply(m_Elapsed / m_Duration);
                return false;
            }
            Apply(1);
            m_OnComplete?.Invoke();
            return true;
        }

        void Apply(float t)
        {
            bool back = m_LoopType == LoopType.Yoyo && m_Done % 2 == 1;
            m_Apply(Evaluate(back ? 1 - t : t));
        }

        float Evaluate(float t)
        {
            const float s = 1.70158f, s2 = s * 1.525f;
            switch (m_Ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad:
                case Ease.InFlash: return t * t;
                case Ease.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
                case Ease.InOutBack:
                    t *= 2;
                    if (t < 1) return 0.5f * (t * t * ((s2 + 1) * t - s2));
                    t -= 2;
                    return 0.5f * (t * t * ((s2 + 1) * t + s2) + 2);
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public class Tweener : Tween { }

    public class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> m_Items = new List<(float, Tween)>();

        internal override bool Holds(object target) => m_Items.Exists(i => i.tween.Holds(target));
        internal override bool TargetDestroyed => m_Items.Exists(i => i.tween.TargetDestroyed);

        public Sequence Append(Tween t)
        {
            TweenRunner.s_Tweens.Remove(t);
            m_Items.Add((m_Duration, t));
            m_Duration += t.FullDuration;
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            m_Duration += interval;
            return this;
        }

        /// <summary>Each item starts at its place in the sequence and gets the time past it.</summary>
        internal override bool Step(float dt)
        {
            // Loops and ease set on a sequence are ignored here, since this Step never applies
            // m_Loops or m_Ease to the sequence. In DOTween a sequence can loop and be eased as a
            // whole.
            if (!PastDelay(ref dt)) return false;
            float prev = m_Elapsed;
            m_Elapsed += dt;
            bool done = m_Elapsed >= m_Duration;
            foreach (var (at, tween) in m_Items)
            {
                if (tween.m_Complete) continue;
                if (m_Elapsed > at) tween.m_Complete = tween.Step(m_Elapsed - Math.Max(prev, at));
                done &= tween.m_Complete;
            }
            if (done) m_OnComplete?.Invoke();
            return done;
        }
    }

    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Float(null, () => getter(), v => setter(v), endValue, duration);

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            TweenRunner.Add(s);
            return s;
        }

        internal static Tweener Make<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            Tweener t = new Tweener { m_Target = target, m_Duration = duration };
            T from = default(T);
            t.m_Begin = () => from = get();
            t.m_Apply = k => set(lerp(from, end, k));
            TweenRunner.Add(t);
            return t;
        }

        internal static Tweener Float(object target, Func<float> get, Action<float> set, float end, float duration) =>
            Make(target, get, set, end, duration, (a, b, k) => a + (b - a) * k);

        internal static void Kill(object target)
        {
            foreach (Tween t in TweenRunner.s_Tweens)
                if (t.Holds(target)) t.m_Killed = true;
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener Move(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration) =>
            DOTween.Make(t, get, set, end, duration, Vector3.LerpUnclamped);

        /// <summary>Tweens one axis of a vector value of the transform.</summary>
        static Tweener AxisOf(Transform t, Func<Vector3> get, Action<Vector3> set, int axis, float end, float duration) =>
            DOTween.Float(t, () => axis == 0 ? get().x : axis == 1 ? get().y : get().z, v => set(WithAxis(get(), axis, v)), end, duration);

        static Vector3 WithAxis(Vector3 v, int axis, float value)
        {
            if (axis == 0) v.x = value;
            else if (axis == 1) v.y = value;
            else v.z = value;
            return v;
        }

        public static Tweener DOScale(this Transform t, Vector3 end, float duration) => Move(t, () => t.localScale, v => t.localScale = v, end, duration);
        public static Tweener DOScale(this Transform t, float end, float duration) => t.DOScale(new Vector3(end, end, end), duration);
        public static Tweener DOScaleX(this Transform t, float end, float duration) => AxisOf(t, () => t.localScale, v => t.localScale = v, 0, end, duration);
        public static Tweener DOScaleY(this Transform t, float end, float duration) => AxisOf(t, () => t.localScale, v => t.localScale = v, 1, end, duration);
        public static Tweener DOScaleZ(this Transform t, float end, float duration) => AxisOf(t, () => t.localScale, v => t.localScale = v, 2, end, duration);
        public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration) => Move(t, () => t.localPosition, v => t.localPosition = v, end, duration);
        public static Tweener DOLocalMoveX(this Transform t, float end, float duration) => AxisOf(t, () => t.localPosition, v => t.localPosition = v, 0, end, duration);
        public static Tweener DOLocalMoveY(this Transform t, float end, float duration) => AxisOf(t, () => t.localPosition, v => t.localPosition = v, 1, end, duration);

        public static Tweener DOColor(this Image image, Color end, float duration) =>
            DOTween.Make(image, () => image.color, v => image.color = v, end, duration, Color.LerpUnclamped);

        /// <summary>Kills the tweens on this target, and the sequences holding them.</summary>
        public static void DOKill(this Transform t) => DOTween.Kill(t);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.m_Ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.m_Loops = loops; t.m_LoopType = loopType; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.m_Delay = delay; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKill) where T : Tween { t.m_AutoKill = autoKill; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.m_OnComplete = action; return t; }
    }

    /// <summary>The hidden kept object whose Update advances every tween.</summary>
    class TweenRunner : MonoBehaviour
    {
        internal static readonly List<Tween> s_Tweens = new List<Tween>();
        static TweenRunner s_Runner;

        internal static void Add(Tween t)
        {
            if (!s_Runner)
            {
                s_Tweens.Clear();
                GameObject obj = new GameObject("[DOTween]");
                DontDestroyOnLoad(obj);
                s_Runner = obj.AddComponent<TweenRunner>();
            }
            s_Tweens.Add(t);
        }

        void Update()
        {
            foreach (Tween t in s_Tweens.ToArray())
            {
                if (t.m_Killed || t.m_Complete) continue;
                if (t.TargetDestroyed) t.m_Killed = true;
                else if (t.Step(Time.deltaTime)) t.m_Complete = true;
            }
            s_Tweens.RemoveAll(t => t.m_Killed || (t.m_Complete && t.m_AutoKill));
        }
    }

    public enum DOTweenAnimationType { LocalMove, Scale, Rotate, Fade }

    /// <summary>A tween set up on a component: Rotate turns about z, Fade sets the CanvasGroup alpha.</summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        public DOTweenAnimationType animationType;
        public Vector3 endValueV3;
        public float endValueFloat, duration = 1, delay;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType;
        public bool autoPlay = true;
        public UnityEvent onComplete = new UnityEvent();

        Tween m_Tween;
        bool m_Played;
        Vector3 m_From;

        void Start()
        {
            if (autoPlay) DORestart();
        }

        /// <summary>Plays again from the values it had when it was first played.</summary>
        public void DORestart()
        {
            if (!m_Played) m_From = Value;
            else Value = m_From;
            m_Played = true;
            if (m_Tween != null) m_Tween.m_Killed = true;
            Transform t = transform;
            switch (animationType)
            {
                case DOTweenAnimationType.LocalMove: m_Tween = t.DOLocalMove(endValueV3, duration); break;
                case DOTweenAnimationType.Scale: m_Tween = t.DOScale(endValueV3, duration); break;
                // Rotate tweens only the z angle and ignores x and y of endValueV3.
                // DOTweenAnimation's Rotate tweens all three axes.
                case DOTweenAnimationType.Rotate: m_Tween = DOTween.Float(t, () => Value.z, z => Value = new Vector3(Value.x, Value.y, z), endValueV3.z, duration); break;
                // Fade works only through a CanvasGroup here; DOTweenAnimation can also fade
                // graphics such as Image, Text and SpriteRenderer.
                default: m_Tween = DOTween.Float(t, () => Value.x, a => Value = new Vector3(a, 0, 0), endValueFloat, duration); break;
            }
            m_Tween.SetDelay(delay).SetEase(easeType).SetLoops(loops, loopType).OnComplete(onComplete.Invoke);
        }

        /// <summary>The animated value: position, scale, angles, or the alpha in x.</summary>
        Vector3 Value
        {
            get
            {
                switch (animationType)
                {
                    case DOTweenAnimationType.LocalMove: return transform.localPosition;
                    case DOTweenAnimationType.Scale: return transform.localScale;
                    case DOTweenAnimationType.Rotate: return transform.localEulerAngles;
                    default: return new Vector3(GetComponent<CanvasGroup>().alpha, 0, 0);
                }
            }
            set
            {
                switch (animationType)
                {
                    case DOTweenAnimationType.LocalMove: transform.localPosition = value; break;
                    case DOTweenAnimationType.Scale: transform.localScale = value; break;
                    case DOTweenAnimationType.Rotate: transform.localEulerAngles = value; break;
                    default: GetComponent<CanvasGroup>().alpha = value.x; break;
                }
            }
        }
    }
}
