// Stand-in of the Unity engine (UnityEngine): plain, only what the game's scripts call. Frame loop, messages, coroutines, scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>(), built = new List<GameObject>();
        internal static readonly List<MonoBehaviour> awake = new List<MonoBehaviour>(), toStart = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour b, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static int frame, sceneBuilding, prefabBuilding;
        internal static bool busy;
        internal static Scene active;
        internal static (int index, AsyncOperation op, int frame)? pending;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Register(GameObject g)
        {
            objects.Add(g);
            if (prefabBuilding > 0) g.template = true;
            else if (sceneBuilding > 0)
            {
                g.sleeping = true;
                built.Add(g);
            }
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                    x => x.Name == name);
            return methods[(type, name)] = m;
        }

        // Sends a message as Unity does: a script exception is logged and the frame goes on.
        internal static object Send(MonoBehaviour b, string name, object arg = null)
        {
            var m = Method(b.GetType(), name);
            if (m == null) return null;
            try
            {
                return m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
                return null;
            }
        }

        static void Broadcast(string name)
        {
            foreach (var b in awake.ToArray()) if (b.live && b.started) Send(b, name);
        }

        internal static void Activate(GameObject g)
        {
            WakeOne(g);
            foreach (var k in g.transform.kids.ToArray()) if (k.gameObject.activeInHierarchy) Activate(k.gameObject);
        }

        internal static void WakeOne(GameObject g)
        {
            if (g.template || g.sleeping || g.destroyed) return;
            foreach (var c in g.comps.ToArray())
            {
                if (!(c is MonoBehaviour b) || b.destroyed || !g.activeInHierarchy) continue;
                if (!b.awoken)
                {
                    b.awoken = true;
                    awake.Add(b);
                    toStart.Add(b);
                    Send(b, "Awake");
                }
                if (b.enabled && !b.live && !b.destroyed && g.activeInHierarchy)
                {
                    b.live = true;
                    Send(b, "OnEnable");
                }
            }
        }

        internal static void Deactivate(GameObject g)
        {
            foreach (var c in g.comps.ToArray())
            {
                if (!(c is MonoBehaviour b)) continue;
                StopRoutines(b);
                if (b.live)
                {
                    b.live = false;
                    Send(b, "OnDisable");
                }
            }
            foreach (var k in g.transform.kids.ToArray()) if (k.gameObject._active) Deactivate(k.gameObject);
        }

        internal static void EnabledChanged(MonoBehaviour b)
        {
            if (!b.awoken || b.destroyed || !b.gameObject.activeInHierarchy || b.enabled == b.live) return;
            b.live = b.enabled;
            Send(b, b.live ? "OnEnable" : "OnDisable");
        }

        internal static Coroutine StartRoutine(MonoBehaviour b, IEnumerator routine)
        {
            if (!b.gameObject.activeInHierarchy)
            {
                Console.Error.WriteLine($"Coroutine couldn't be started because the game object '{b.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = b };
            c.stack.Push(routine);
            routines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                    c.done = true;
                    return;
                }
                if (!more)
                {
                    c.stack.Pop();
                    c.done = c.stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.wait = top.Current;
                c.frame = frame;
                if (c.wait is WaitForSeconds w) c.until = Time.now + w.seconds - 1e-6;
                return;
            }
        }

        static bool Ready(Coroutine c) => frame > c.frame && c.wait switch
        {
            WaitForSeconds _ => Time.now >= c.until,
            AsyncOperation o => o.isDone,
            Coroutine o => o.done,
            _ => true
        };

        static void StopRoutines(MonoBehaviour b)
        {
            foreach (var c in routines) if (ReferenceEquals(c.owner, b)) c.done = true;
        }

        static void RunStarts()
        {
            for (int i = 0; i < toStart.Count;)
            {
                var b = toStart[i];
                if (b.destroyed) toStart.RemoveAt(i);
                else if (!b.live) i++;
                else
                {
                    toStart.RemoveAt(i);
                    b.started = true;
                    if (Send(b, "Start") is IEnumerator e) b.StartCoroutine(e);
                }
            }
        }

        static void RunInvokes()
        {
            var due = invokes.FindAll(x => x.at <= Time.now + 1e-6);
            invokes.RemoveAll(x => x.at <= Time.now + 1e-6);
            foreach (var (b, m, _) in due)
            {
                if (b.destroyed) continue;
                if (Method(b.GetType(), m) == null) Console.Error.WriteLine($"Trying to Invoke method: {b.GetType().Name}.{m} couldn't be called.");
                else Send(b, m);
            }
        }

        internal static void Step(float dt)
        {
            busy = true;
            frame++;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.now += Time.deltaTime;
            Input.down = Input.next;
            Input.next = new HashSet<KeyCode>();
            RunStarts();
            float fdt = Time.fixedDeltaTime, frameDt = Time.deltaTime;
            // Fixed steps per frame have no cap in this stub, unlike Unity, which bounds a frame's
            // time with Time.maximumDeltaTime; for example, a 1 second step with the 0.02 default
            // runs 50 FixedUpdate rounds.
            while (Time.fixedNow + fdt <= Time.now + 1e-6)
            {
                Time.fixedNow += fdt;
                Time.deltaTime = fdt;
                Broadcast("FixedUpdate");
                Simulation.Step(fdt);
            }
            Time.deltaTime = frameDt;
            Broadcast("Update");
            foreach (var c in routines.ToArray()) if (!c.done && Ready(c)) Advance(c);
            routines.RemoveAll(c => c.done);
            RunInvokes();
            foreach (var g in objects.ToArray())
                if (!g.template && !g.sleeping && !g.destroyed && g.activeInHierarchy)
                    foreach (var c in g.comps.ToArray())
                        if (c is Animator a && a.enabled && a.events.Count > 0) a.Play(frameDt);
            Broadcast("LateUpdate");
            FlushDestroyed();
            while (pending is { } p && p.frame < frame)
            {
                pending = null;
                Load(p.index);
                if (p.op != null)
                {
                    p.op.isDone = true;
                    p.op.progress = 1;
                }
            }
            Input.down.Clear();
            busy = false;
        }

        internal static void FlushDestroyed()
        {
            while (toDestroy.Count > 0)
            {
                var list = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            Sweep();
        }

        static void Sweep()
        {
            objects.RemoveAll(g => g.destroyed);
            awake.RemoveAll(b => b.destroyed);
            toStart.RemoveAll(b => b.destroyed);
        }

        static void Subtree(GameObject g, List<GameObject> all)
        {
            all.Add(g);
            foreach (var k in g.transform.kids) Subtree(k.gameObject, all);
        }

        internal static void DestroyNow(Object o)
        {
            // Destroying a Transform is ignored here without any message, unlike Unity, which logs
            // an error and keeps the component.
            if (o.destroyed || o is Transform) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) Deactivate(g);
                var all = new List<GameObject>();
                Subtree(g, all);
                foreach (var x in all)
                    foreach (var c in x.comps.ToArray())
                        if (c is MonoBehaviour b && b.awoken) Send(b, "OnDestroy");
                foreach (var x in all)
                {
                    x.destroyed = true;
                    foreach (var c in x.comps)
                    {
                        c.destroyed = true;
                        if (c is MonoBehaviour b) StopRoutines(b);
                    }
                }
                g.transform.p?.kids.RemoveAll(k => ReferenceEquals(k, g.transform));
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    StopRoutines(b);
                    if (b.live)
                    {
                        b.live = false;
                        Send(b, "OnDisable");
                    }
                    if (b.awoken) Send(b, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.comps.RemoveAll(x => ReferenceEquals(x, c));
            }
            else o.destroyed = true;
        }

        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);

        internal static void Load(int index)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Console.Error.WriteLine($"Scene {index} couldn't be loaded because it has not been added to the build list.");
                return;
            }
            bool wasBusy = busy;
            busy = true;
            FlushDestroyed();
            var old = active;
            foreach (var g in objects.ToArray())
                if (!g.destroyed && !g.template && !g.keep && g.transform.p == null) DestroyNow(g);
            Sweep();
            active = new Scene(index + 1, scenes[index].name);
            built.Clear();
            sceneBuilding++;
            try
            {
                scenes[index].build?.Invoke();
            }
            finally
            {
                sceneBuilding--;
            }
            var list = built.ToArray();
            built.Clear();
            foreach (var g in list) g.sleeping = false;
            foreach (var g in list) if (g.activeInHierarchy) WakeOne(g);
            FlushDestroyed();
            SceneManager.Raise(old, active);
            busy = wasBusy;
        }

        internal static void Reset()
        {
            busy = true;
            while (objects.Exists(g => !g.destroyed))
                foreach (var g in objects.ToArray())
                    if (!g.destroyed && g.transform.p == null) DestroyNow(g);
            toDestroy.Clear();
            Sweep();
            awake.Clear();
            toStart.Clear();
            routines.Clear();
            invokes.Clear();
            scenes.Clear();
            built.Clear();
            sceneBuilding = prefabBuilding = frame = 0;
            active = default;
            pending = null;
            Time.now = Time.fixedNow = 0;
            Time.deltaTime = Time.unscaledDeltaTime = 0;
            Time.timeScale = 1;
            Input.axes.Clear();
            Input.next.Clear();
            Input.down.Clear();
            Input.acceleration = Vector3.zero;
            Input.touches = new Touch[0];
            PlayerPrefs.cache = null;
            Simulation.touching.Clear();
            busy = false;
        }
    }

    public static class Time
    {
        internal static double now, fixedNow;
        /// <summary>
        /// During FixedUpdate this still gives the frame's time in this stub, unlike Unity, where
        /// Time.time read inside FixedUpdate returns Time.fixedTime.
        /// </summary>
        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>
        /// Scripts can't set the fixed step in this stub, unlike Unity, where Time.fixedDeltaTime
        /// has a public setter.
        /// </summary>
        public static float fixedDeltaTime { get; internal set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double until;
        internal int frame;
        internal bool done;
        internal Coroutine() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        readonly int _index1;
        public string name { get; }
        internal Scene(int index1, string name)
        {
            _index1 = index1;
            this.name = name;
        }
        public int buildIndex => _index1 - 1;
        /// <summary>
        /// The path is built from the name under one fixed folder in this stub, unlike Unity, which
        /// gives the scene asset's real path.
        /// </summary>
        public string path => name == null ? null : $"Assets/Scenes/{name}.unity";
        public bool IsValid() => _index1 > 0;
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, Scene> activeSceneChanged;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        /// <summary>
        /// This stub only ever holds one loaded scene, so the count is 0 or 1 and GetSceneAt
        /// accepts only index 0, unlike Unity, where additive loading can hold several scenes.
        /// </summary>
        public static int sceneCount => Engine.active.IsValid() ? 1 : 0;
        public static Scene GetActiveScene() => Engine.active;

        public static Scene GetSceneAt(int index)
        {
            if (index != 0 || !Engine.active.IsValid()) throw new ArgumentException("Invalid scene index " + index);
            return Engine.active;
        }

        public static void LoadScene(string sceneName) => LoadScene(Engine.SceneIndex(sceneName));

        public static void LoadScene(int sceneBuildIndex)
        {
            // Called outside a step, the scene loads at once in this stub, unlike Unity, which
            // loads it in the next frame; called inside a step, it loads at the end of that step.
            if (Engine.busy) Engine.pending = (sceneBuildIndex, null, -1);
            else Engine.Load(sceneBuildIndex);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            int index = Engine.SceneIndex(sceneName);
            if (index < 0)
            {
                Console.Error.WriteLine($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build list.");
                return null;
            }
            // Progress starts at 0.9, and the load ends at the end of the next step whatever the
            // scene is; unlike Unity, there is no allowSceneActivation to hold it back.
            var op = new AsyncOperation { progress = 0.9f };
            Engine.pending = (index, op, Engine.frame);
            return op;
        }

        internal static void Raise(Scene old, Scene now)
        {
            if (old.IsValid()) sceneUnloaded?.Invoke(old);
            sceneLoaded?.Invoke(now, LoadSceneMode.Single);
            activeSceneChanged?.Invoke(old, now);
        }
    }
}
