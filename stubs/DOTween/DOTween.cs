// Stand-in for DOTween (DG.Tweening): a small working tween engine, driven each frame by a component
// on a hidden GameObject, on scaled time or, after SetUpdate(true), unscaled time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Only these two eases exist here, and a tween without SetEase runs Linear, whereas DOTween's
    /// default ease is OutQuad.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutBack,
    }

    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();
    }

    public abstract class Tween
    {
        /// <summary>
        /// m_Started: the start values are captured; m_Fresh: created playing and not yet advanced.
        /// </summary>
        internal bool m_Playing, m_Started, m_Fresh, m_Killed, m_AutoKill = true, m_Unscaled;
        internal float m_Elapsed;
        internal Ease m_Ease;
        internal Action m_OnComplete;

        protected Tween() => Play();

        internal abstract float Duration { get; }
        internal abstract void Startup();
        internal abstract void Apply(float time);

        internal void Goto(float time)
        {
            if (!m_Started)
            {
                Startup();
            }
            m_Started = true;
            m_Fresh = false;
            Apply(m_Elapsed = time);
        }

        internal void Play()
        {
            m_Playing = true;
            DOTweenComponent.Add(this);
        }

        internal void Advance(float deltaTime)
        {
            float time = m_Elapsed + deltaTime >= Duration - 1e-4f ? Duration : m_Elapsed + deltaTime;
            Goto(time);
            if (time >= Duration)
            {
                m_Playing = false;
                m_OnComplete?.Invoke();
                m_Killed |= m_AutoKill;
            }
        }

        /// <summary>
        /// Both arguments are ignored, as this stub has no delays; DOTween uses them to skip or
        /// change a tween's delay.
        /// </summary>
        public void Restart(bool includeDelay = true, float changeDelayTo = -1)
        {
            if (!m_Killed)
            {
                Goto(0);
                Play();
            }
        }

        public void Rewind(bool includeDelay = true)
        {
            if (!m_Killed && m_Started)
            {
                Goto(0);
            }
            this.Pause();
        }

        /// <summary>
        /// Takes no complete flag, unlike DOTween's Kill, so a tween cannot be sent to its end and
        /// completed while it is killed.
        /// </summary>
        public void Kill()
        {
            m_Killed = true;
            m_Playing = false;
        }
    }

    public sealed class Tweener : Tween
    {
        private readonly float m_Duration;
        private readonly Func<Action<float>> m_Capture;
        private Action<float> m_Set;

        /// <summary>
        /// capture reads the start values and returns the setter of the eased progress (0 to 1).
        /// </summary>
        internal Tweener(float duration, Func<Action<float>> capture)
        {
            (m_Duration, m_Capture) = (duration, capture);
            // Start values are read here, when the tween is created, whereas DOTween reads them
            // when the tween first starts up. A Pause before the first advance puts the reading
            // off until Restart.
            Startup();
            m_Started = m_Fresh = true;
        }

        internal override float Duration => m_Duration;
        internal override void Startup() => m_Set = m_Capture();

        internal override void Apply(float time)
        {
            float t = (m_Duration <= 0 ? 1 : Math.Min(time / m_Duration, 1)) - 1;
            const float s = 1.70158f;
            m_Set(m_Ease == Ease.OutBack ? t * t * ((s + 1) * t + s) + 1 : t + 1);
        }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<(float at, Tween tween)> m_Children = new List<(float, Tween)>();

        internal override float Duration => m_Children.Select(c => c.at + c.tween.Duration).DefaultIfEmpty().Max();

        public Sequence Append(Tween t) => Insert(Duration, t);

        /// <summary>
        /// The sequence drives t from now on.
        /// </summary>
        public Sequence Insert(float atPosition, Tween t)
        {
            t.m_Playing = false;
            m_Children.Add((atPosition, t));
            return this;
        }

        /// <summary>
        /// Each child starts up again at its first Goto, in the same step.
        /// </summary>
        internal override void Startup() => m_Children.ForEach(c => c.tween.m_Started = false);
        internal override void Apply(float time) => m_Children.ForEach(c => c.tween.Goto(Math.Clamp(time - c.at, 0, c.tween.Duration)));
    }

    public static class TweenSettingsExtensions
    {
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween => Set(t, () => t.m_AutoKill = autoKillOnCompletion);
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween => Set(t, () => t.m_Unscaled = isIndependentUpdate);
        public static T SetEase<T>(this T t, Ease ease) where T : Tween => Set(t, () => t.m_Ease = ease);
        public static T OnComplete<T>(this T t, Action action) where T : Tween => Set(t, () => t.m_OnComplete = action);

        /// <summary>
        /// A tween paused before it ever advanced takes its start values at its first Restart.
        /// </summary>
        public static T Pause<T>(this T t) where T : Tween => Set(t, () =>
        {
            t.m_Playing = false;
            t.m_Started &= !t.m_Fresh;
        });

        private static T Set<T>(T t, Action set)
        {
            set();
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) => To(duration, () => target.position, v => target.position = v, endValue);
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) => To(duration, () => target.localScale, v => target.localScale = v, endValue);
        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration) => To(duration, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue);
        public static Tweener DOFade(this Image target, float endValue, float duration) => To(duration, () => target.color.a, a => target.color.a = a, endValue);

        private static Tweener To(float duration, Func<Vector3> get, Action<Vector3> set, Vector3 to) => new Tweener(duration, () =>
        {
            var from = get();
            return k => set(from + (to - from) * k);
        });

        private static Tweener To(float duration, Func<float> get, Action<float> set, float to) => To(duration, () => new Vector3(get(), 0, 0), v => set(v.x), new Vector3(to, 0, 0));
    }

    /// <summary>
    /// Advances the playing tweens each frame, on a hidden GameObject made again after a scene reset.
    /// </summary>
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        private static DOTweenComponent s_Instance;
        private readonly List<Tween> m_Tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (s_Instance == null)
            {
                s_Instance = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            }
            if (!s_Instance.m_Tweens.Contains(t))
            {
                s_Instance.m_Tweens.Add(t);
            }
        }

        private void Update()
        {
            foreach (var t in m_Tweens.ToList().Where(t => t.m_Playing))
            {
                t.Advance(t.m_Unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
            }
            m_Tweens.RemoveAll(t => !t.m_Playing);
        }
    }
}
