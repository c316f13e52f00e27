// Stand-in for Unity's player loop, Time, Input and coroutines: the host runs one simulated frame at
// a time (1/30 s of unscaled time), never reading the wall clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public const float FrameTime = 1f / 30;
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        public static int frameCount { get; private set; }
        internal static IEnumerable<MonoBehaviour> Behaviours => s_Behaviours.Where(b => !b.m_Destroyed);

        /// <summary>
        /// Destroys every object that has a behaviour and resets time and input, for a new scene.
        /// </summary>
        public static void Reset()
        {
            s_Behaviours.ToList().ForEach(b => Object.Destroy(b.gameObject));
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            Time.timeScale = 1;
            Input.s_Over = Input.s_Pressed = null;
        }

        internal static void Add(MonoBehaviour behaviour)
        {
            s_Behaviours.Add(behaviour);
            Send(behaviour, "Awake");
        }

        /// <summary>
        /// Calls a message method (public or private) if the object has one, as Unity does.
        /// </summary>
        private static void Send(object target, string method, params object[] args)
        {
            var key = (target.GetType(), method);
            if (!s_Methods.TryGetValue(key, out var info))
            {
                s_Methods[key] = info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            try
            {
                info?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        /// <summary>
        /// The app goes to the background (true) or comes back (false).
        /// </summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (var behaviour in s_Behaviours.Where(b => b.isActiveAndEnabled).ToList())
            {
                Send(behaviour, "OnApplicationPause", paused);
            }
        }

        public static void RunFrame()
        {
            frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            foreach (var behaviour in s_Behaviours.ToList())
            {
                if (!behaviour.isActiveAndEnabled)
                {
                    continue;
                }
                if (!behaviour.m_Started)
                {
                    behaviour.m_Started = true;
                    Send(behaviour, "Start");
                }
                Send(behaviour, "Update");
            }
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            foreach (var coroutine in s_Coroutines.ToList())
            {
                coroutine.Step();
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
            Input.s_Down = Input.s_Up = false;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { m_Owner = owner, m_Routine = routine, m_StartFrame = frameCount };
            s_Coroutines.Add(coroutine);
            coroutine.MoveNext();
            return coroutine;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal int m_StartFrame;
        internal bool m_Done;
        private float m_Wait;
        private bool m_Realtime;

        /// <summary>
        /// Resumed once a frame after the frame it started in; a wait counts down scaled or unscaled
        /// frame time.
        /// </summary>
        internal void Step()
        {
            m_Done |= m_Owner.m_Destroyed;
            if (m_Done || m_StartFrame == PlayerLoop.frameCount)
            {
                return;
            }
            m_Wait -= m_Realtime ? Time.unscaledDeltaTime : Time.deltaTime;
            if (m_Wait <= 1e-4f)
            {
                MoveNext();
            }
        }

        internal void MoveNext()
        {
            m_Done |= !m_Routine.MoveNext();
            m_Wait = 0;
            if (m_Routine.Current is WaitForSeconds scaled)
            {
                (m_Wait, m_Realtime) = (scaled.m_Seconds, false);
            }
            else if (m_Routine.Current is WaitForSecondsRealtime real)
            {
                (m_Wait, m_Realtime) = (real.m_Seconds, true);
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) => m_Seconds = seconds;
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSecondsRealtime(float seconds) => m_Seconds = seconds;
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
        public static float unscaledDeltaTime;
    }

    /// <summary>
    /// The host presses and releases the pointer between frames; pointer down and up reach the
    /// handlers of the object pressed, as the event system would.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        internal static bool s_Down, s_Up;
        internal static GameObject s_Over, s_Pressed;

        public static bool GetMouseButtonDown(int button) => button == 0 && s_Down;
        public static bool GetMouseButtonUp(int button) => button == 0 && s_Up;

        /// <summary>
        /// Presses at position; target is the UI object under the pointer, or null for empty screen.
        /// </summary>
        public static void Press(Vector3 position, GameObject target)
        {
            mousePosition = position;
            s_Down = true;
            s_Over = s_Pressed = target;
            Handlers<IPointerDownHandler>(target).ForEach(h => h.OnPointerDown(new PointerEventData(EventSystem.current) { position = position }));
        }

        public static void Release()
        {
            s_Up = true;
            Handlers<IPointerUpHandler>(s_Pressed).ForEach(h => h.OnPointerUp(new PointerEventData(EventSystem.current) { position = mousePosition }));
            s_Pressed = null;
        }

        /// <summary>
        /// Points at a UI object without pressing, as a button's click does.
        /// </summary>
        public static void PointAt(GameObject target) => s_Over = target;

        private static List<T> Handlers<T>(GameObject target) => target != null && target.activeInHierarchy ? target.m_Components.OfType<T>().ToList() : new List<T>();
    }
}
