// Stand-in for the Unity engine: the frame loop that calls the scripts, time, input, logging and
// coroutines. Engine is the stand-in's own entry, which the start and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double wake, int frame)> routines =
            new List<(MonoBehaviour, IEnumerator, double, int)>();
        static int frameCount;

        public static IReadOnlyList<GameObject> Objects => objects;

        /// <summary>Starts the game afresh: no objects, no scenes, time running.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray())
                DestroyNow(g);
            SceneManager.Reset();
            routines.Clear();
            doomed.Clear();
            Time.timeScale = 1f;
            Input.touch = null;
            Application.quitRequested = false;
        }

        /// <summary>Runs frames for the given seconds of real time, at least one.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / Time.fixedDeltaTime)); i++)
                Frame();
        }

        /// <summary>One frame: 0.02 s of real time, scaled by Time.timeScale.</summary>
        public static void Frame()
        {
            Settle();
            frameCount++;
            Time.now += Time.fixedDeltaTime * Time.timeScale;
            if (Time.timeScale > 0f)
            {
                foreach (MonoBehaviour b in Running())
                    Send(b, "FixedUpdate");
                Physics2D.Step();
            }
            foreach (MonoBehaviour b in Running())
                Send(b, "Update");
            foreach (var r in routines.ToArray())
            {
                if (r.owner == null || !r.owner.gameObject.activeInHierarchy)
                    routines.Remove(r);
                else if (r.frame < frameCount && Time.now + 1e-6 >= r.wake)
                {
                    routines.Remove(r);
                    Resume(r.owner, r.routine);
                }
            }
            Settle();
            Input.NextFrame();
        }

        /// <summary>
        /// Pending destroys and scene loads take effect; what was loaded or activated wakes and starts
        /// before its first Update. It runs at the end of each frame, and at the start of the next for
        /// what the start did in between.
        /// </summary>
        static void Settle()
        {
            doomed.ForEach(DestroyNow);
            doomed.Clear();
            SceneManager.LoadPending();
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.awoken && b.gameObject.activeInHierarchy))
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started && b.isActiveAndEnabled && !doomed.Contains(b.gameObject)))
            {
                b.started = true;
                Send(b, "Start");
            }
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (Guard(owner.GetType().Name + " coroutine", () => routine.MoveNext()))
                routines.Add((owner, routine, Time.now + ((routine.Current as WaitForSeconds)?.seconds ?? 0f), frameCount));
        }

        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null)
                Guard(b.GetType().Name + "." + message, () => m.Invoke(b, m.GetParameters().Length == 0 ? null : args));
        }

        /// <summary>An exception is logged and the frame goes on, as in the engine.</summary>
        internal static bool Guard(string where, Func<object> call)
        {
            try
            {
                return call() is true;
            }
            catch (Exception e)
            {
                e = (e as TargetInvocationException)?.InnerException ?? e;
                Debug.Log($"{e.GetType().Name} in {where}: {e.Message}");
                return false;
            }
        }

        internal static void DestroyNow(GameObject g)
        {
            g.destroyed = g.transform.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            objects.Remove(g);
            foreach (GameObject child in objects.Where(o => ReferenceEquals(o.transform.parent, g.transform)).ToArray())
                DestroyNow(child);
        }

        internal static IEnumerable<T> Live<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>();

        static MonoBehaviour[] Behaviours() => Live<MonoBehaviour>().ToArray();

        static IEnumerable<MonoBehaviour> Running() => Behaviours().Where(b => b.started && b.isActiveAndEnabled);

        internal static void SendAll(GameObject g, string message, object arg)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().Where(b => b.isActiveAndEnabled).ToArray())
                Send(b, message, arg);
        }
    }

    public static class Time
    {
        internal static double now;
        public static float timeScale = 1f;
        public static float fixedDeltaTime => 0.02f;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>Set by Quit; the start reads it and stops.</summary>
        public static bool quitRequested { get; internal set; }
        public static void Quit() => quitRequested = true;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static Touch? touch;

        public static int touchCount => touch.HasValue ? 1 : 0;
        public static Touch GetTouch(int index) => touch ?? throw new ArgumentException("Index out of bounds.");

        /// <summary>The touch for the next frame, in screen units. It stays down until it ends.</summary>
        public static void Feed(TouchPhase phase, Vector2 position) => touch = new Touch { phase = phase, position = position };

        internal static void NextFrame()
        {
            if (touch.HasValue)
                touch = touch.Value.phase == TouchPhase.Ended ? null : new Touch { phase = TouchPhase.Stationary, position = touch.Value.position };
        }
    }
}
