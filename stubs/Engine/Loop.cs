// Stand-in for UnityEngine's frame loop, coroutines, time, input and logging: plain, runs the scripts without a renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    /// Steps the simulated frames that the start and the tests drive.
    public static class EngineLoop {
        internal class Invocation { public MonoBehaviour owner; public string method; public float at; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static int frame;
        static readonly object logLock = new object();

        public static bool QuitRequested { get; internal set; }
        public static event Action<string> Logged;

        public static void Step(float dt) {
            frame++;
            Time.deltaTime = dt;
            Time.time += dt;
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
            foreach (var mb in behaviours.ToList())
                if (!mb.started && mb.awoken && mb.isActiveAndEnabled) {
                    mb.started = true;
                    Send(mb, "Start");
                }
            foreach (var mb in behaviours.ToList())
                if (mb.started && mb.isActiveAndEnabled)
                    Send(mb, "Update");
            DG.Tweening.DOTween.Tick(dt);
            foreach (var inv in invokes.ToList())
                if (Time.Reached(inv.at)) {
                    invokes.Remove(inv);
                    if (!inv.owner.destroyed)
                        Send(inv.owner, inv.method);
                }
            foreach (var c in coroutines.ToList())
                c.Tick();
            coroutines.RemoveAll(c => c.done);
            foreach (var d in destroys.ToList())
                if (Time.Reached(d.at)) {
                    destroys.Remove(d);
                    DoDestroy(d.obj);
                }
            down.Clear();
        }

        public static void Run(float seconds, float dt = 1 / 30f) {
            float end = Time.time + seconds - dt / 2;
            while (Time.time < end)
                Step(dt);
        }

        public static bool RunUntil(Func<bool> done, float maxSeconds, float dt = 1 / 30f) {
            float end = Time.time + maxSeconds - dt / 2;
            while (!done() && Time.time < end)
                Step(dt);
            return done();
        }

        public static void Reset() {
            // unloading the scene: its behaviours get OnDisable and OnDestroy
            foreach (var g in objects.Where(o => o.transform.parent == null).ToList())
                DoDestroy(g);
            foreach (var g in objects)
                g.destroyed = true;
            foreach (var mb in behaviours)
                mb.destroyed = true;
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            pressed.Clear();
            down.Clear();
            DG.Tweening.DOTween.KillAll();
            Time.time = Time.deltaTime = 0;
            QuitRequested = false;
            PlayerPrefs.Forget();
        }

        public static void Press(KeyCode key) => pressed.Add(key);

        internal static void Log(string line) {
            lock (logLock) {
                Console.WriteLine(line);
                Logged?.Invoke(line);
            }
        }

        /// Calls a message by name (any access, base classes too); an exception is logged.
        internal static void Send(MonoBehaviour mb, string name) {
            var key = (mb.GetType(), name);
            if (!methods.TryGetValue(key, out var m)) {
                for (var t = mb.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            if (m == null)
                return;
            try {
                // Here any message that returns an IEnumerator is run as a coroutine, Awake and
                // Update included. Unity runs only Start and certain event messages that way.
                if (m.Invoke(mb, null) is IEnumerator routine)
                    mb.StartCoroutine(routine);
            } catch (TargetInvocationException e) {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void Awaken(MonoBehaviour mb) {
            mb.awoken = true;
            Send(mb, "Awake");
            if (mb.enabled && !mb.enableSent && mb.gameObject.activeInHierarchy && !mb.destroyed) {
                mb.enableSent = true;
                Send(mb, "OnEnable");
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb, bool on) {
            if (on && !mb.enableSent) {
                mb.enableSent = true;
                Send(mb, "OnEnable");
            } else if (!on && mb.enableSent) {
                mb.enableSent = false;
                Send(mb, "OnDisable");
            }
        }

        /// Sends Awake/OnEnable to a new or newly active tree.
        internal static void Activate(GameObject g) {
            if (g.activeInHierarchy)
                ActivationChanged(g, true);
        }

        internal static void ActivationChanged(GameObject g, bool active) {
            foreach (var c in g.components.ToList())
                if (c is MonoBehaviour mb && !mb.destroyed) {
                    if (active && !mb.awoken)
                        Awaken(mb);
                    else if (mb.enabled)
                        EnabledChanged(mb, active);
                    if (!active)
                        StopCoroutines(mb);
                }
            foreach (var child in g.transform.children.ToList())
                if (child.gameObject.activeSelf)
                    ActivationChanged(child.gameObject, active);
        }

        internal static void StopCoroutines(MonoBehaviour mb) {
            foreach (var c in coroutines)
                if (c.owner == mb)
                    c.done = true;
        }

        internal static void ScheduleDestroy(Object obj, float t) {
            if (obj is object)
                destroys.Add((obj, Time.time + t));
        }

        static void DoDestroy(Object obj) {
            if (obj.destroyed)
                return;
            if (obj is GameObject g) {
                if (g.activeInHierarchy)
                    ActivationChanged(g, false);
                DestroyTree(g);
                g.transform.SetParent(null, false);
            } else if (obj is Component c) {
                if (c is MonoBehaviour mb)
                    DestroyBehaviour(mb);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            } else
                obj.destroyed = true;
        }

        static void DestroyTree(GameObject g) {
            foreach (var c in g.components.ToList())
                if (c is MonoBehaviour mb)
                    DestroyBehaviour(mb);
                else
                    c.destroyed = true;
            foreach (var child in g.transform.children.ToList())
                DestroyTree(child.gameObject);
            g.destroyed = true;
            objects.Remove(g);
        }

        static void DestroyBehaviour(MonoBehaviour mb) {
            if (mb.destroyed)
                return;
            if (mb.enableSent) {
                mb.enableSent = false;
                Send(mb, "OnDisable");
            }
            if (mb.awoken)
                Send(mb, "OnDestroy");
            StopCoroutines(mb);
            mb.destroyed = true;
            behaviours.Remove(mb);
            invokes.RemoveAll(i => i.owner == mb);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
            var c = new Coroutine { owner = owner };
            if (!owner.gameObject.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                c.done = true;
                return c;
            }
            c.stack.Push(routine);
            coroutines.Add(c);
            c.Advance();
            return c;
        }

        static bool quitting;
        internal static void SendQuit() {
            if (quitting) return;
            quitting = true;
            foreach (var mb in behaviours.ToList())
                Send(mb, "OnApplicationQuit");
            QuitRequested = true;
            quitting = false;
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        float waitUntil;
        Coroutine waitFor;
        Func<bool> waitDone;
        int resumeFrame;

        internal void Tick() {
            if (done)
                return;
            if (owner.destroyed || !owner.gameObject.activeInHierarchy) {
                done = true;
                return;
            }
            if (EngineLoop.frame < resumeFrame || !Time.Reached(waitUntil) || waitFor != null && !waitFor.done || waitDone != null && !waitDone())
                return;
            Advance();
        }

        /// Runs the routine to its next yield and notes what it waits for.
        internal void Advance() {
            waitFor = null;
            waitDone = null;
            waitUntil = 0;
            resumeFrame = EngineLoop.frame + 1;
            while (stack.Count > 0 && !done) {
                var top = stack.Peek();
                bool more;
                try {
                    more = top.MoveNext();
                } catch (Exception e) {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (!more) {
                    stack.Pop();
                    continue;
                }
                switch (top.Current) {
                    case IEnumerator nested:
                        stack.Push(nested);
                        continue;
                    case WaitForSeconds w:
                        waitUntil = Time.time + w.seconds;
                        return;
                    case Coroutine c:
                        if (c.done)
                            continue;
                        waitFor = c;
                        return;
                    case CustomWait cw:
                        waitDone = cw.done;
                        return;
                    // Any other yielded value, null included, resumes on the next frame. Unity
                    // gives its other yield types, such as WaitForEndOfFrame or
                    // WaitForFixedUpdate, their own timing.
                    default:
                        return;
                }
            }
            done = true;
            foreach (var c in EngineLoop.coroutines.ToList())
                if (c.waitFor == this && !c.done)
                    c.Advance();
        }
    }

    /// A yield that waits until its condition holds (tweens' WaitForCompletion).
    public class CustomWait : YieldInstruction {
        internal readonly Func<bool> done;
        public CustomWait(Func<bool> done) { this.done = done; }
    }

    public static class Time {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        /// True once the simulated time has reached a moment (allowing for float steps).
        internal static bool Reached(float moment) => time + 1e-4f >= moment;
    }

    /// <summary>
    /// Only these three keys exist in this stub, unlike Unity's full key list.
    /// </summary>
    public enum KeyCode { None, Return, P }

    public static class Input {
        /// <summary>
        /// GetKey is the same test as GetKeyDown here: a key pressed with Press reads true only
        /// during the one Step after it. In Unity, GetKey stays true for as long as the key is
        /// held.
        /// </summary>
        public static bool GetKey(KeyCode key) => EngineLoop.down.Contains(key);
        public static bool GetKeyDown(KeyCode key) => EngineLoop.down.Contains(key);
    }

    public static class Debug {
        public static void Log(object message) => EngineLoop.Log(message?.ToString() ?? "Null");
        /// <summary>
        /// Warnings and errors go to the same output as Log with no mark of their level. Unity tags
        /// each message with its log type.
        /// </summary>
        public static void LogWarning(object message) => EngineLoop.Log(message?.ToString() ?? "Null");
        public static void LogError(object message) => EngineLoop.Log(message?.ToString() ?? "Null");
        public static void LogException(Exception exception) => EngineLoop.Log("Exception: " + exception);
    }
}
