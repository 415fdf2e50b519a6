// Stand-in for the Unity engine (no Unity here): the player loop. Frames run on simulated time, scenes are
// built by the builders the player registers, and messages reach the behaviours as Unity sends them.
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
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invoke> invokes = new List<Invoke>();
        internal static bool building;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static float fixedAccumulator;
        static AsyncOperation loading;
        static string loadingScene;

        internal class Invoke { public MonoBehaviour owner; public string method; public float next, rate; }

        /// <summary>True once Application.Quit was called.</summary>
        public static bool QuitRequested { get; internal set; }
        public static string ActiveScene { get; private set; }
        public static GameObject[] Roots() { return roots.ToArray(); }

        public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

        /// <summary>Builds objects that are no part of any scene (prefabs): they get no messages until instantiated.</summary>
        public static GameObject BuildPrefab(Func<GameObject> build)
        {
            bool was = building;
            building = true;
            GameObject go = build();
            building = was;
            roots.Remove(go);
            go.prefab = true;
            return go;
        }

        /// <summary>Destroys every object, kept ones too, and resets time and input (for a new session in one process).</summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToList()) DestroyTree(go);
            roots.Clear(); coroutines.Clear(); invokes.Clear(); touching.Clear();
            loading = null; QuitRequested = false; fixedAccumulator = 0;
            Time.Reset(); Input.Reset();
        }

        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build)) throw new ArgumentException("Scene '" + name + "' is not registered");
            // The old objects are destroyed and the new scene is built within this call, whereas
            // Unity finishes a non-async load only in the next frame.
            foreach (GameObject go in roots.ToList()) if (!go.keep) DestroyTree(go);
            building = true;
            try { build(); } finally { building = false; }
            ActiveScene = name;
            foreach (GameObject go in roots.ToList()) Refresh(go);
        }

        internal static AsyncOperation LoadSceneAsync(string name)
        {
            loading = new AsyncOperation();
            loadingScene = name;
            return loading;
        }

        /// <summary>Runs one frame: Start, FixedUpdate steps with physics, Update, coroutines, invokes, scene loading.</summary>
        public static void Frame()
        {
            int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
            Time.deltaTime = 1f / fps;
            Time.frameCount++;
            Time.time += Time.deltaTime;
            CallStarts();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Broadcast("FixedUpdate");
                PhysicsStep();
                Time.inFixedStep = false;
            }
            CallStarts();
            Broadcast("Update");
            foreach (Coroutine co in coroutines.ToList())
                if (coroutines.Contains(co) && (co.wait == null || co.wait())) Step(co);
            foreach (Invoke inv in invokes.ToList())
            {
                if (inv.owner == null) { invokes.Remove(inv); continue; }
                if (Time.time < inv.next || !inv.owner.isActiveAndEnabled) continue;
                if (inv.rate > 0) inv.next += inv.rate; else invokes.Remove(inv);
                Send(inv.owner, inv.method);
            }
            Broadcast("LateUpdate");
            if (loading != null)
            {
                // Progress is simulated: it grows by 0.15 each frame up to 0.9, so from 0 it
                // reaches 0.9 after about six frames, and then the scene loads in that same frame
                // and isDone turns true, whereas Unity's progress follows the real load.
                loading.progress = Math.Min(0.9f, loading.progress + 0.15f);
                if (loading.progress >= 0.9f)
                {
                    AsyncOperation op = loading;
                    loading = null;
                    LoadScene(loadingScene);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
            Input.EndFrame();
        }

        /// <summary>Runs frames until the given simulated seconds have passed or the program quits.</summary>
        public static void Run(float seconds)
        {
            float end = Time.time + seconds - 1e-4f;
            while (Time.time < end && !QuitRequested) Frame();
        }

        internal static void Step(Coroutine co)
        {
            if (co.owner == null || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); return; }
            if (!co.routine.MoveNext()) { coroutines.Remove(co); return; }
            object y = co.routine.Current;
            // Any other yielded value, a nested coroutine or IEnumerator included, resumes after
            // the next frame's Update, whereas Unity waits for a nested coroutine to finish and
            // resumes end-of-frame and fixed-step waits at their own points.
            if (y is WaitForSeconds w) { float until = Time.time + w.seconds; co.wait = () => Time.time >= until - 1e-5f; }
            else if (y is AsyncOperation op) co.wait = () => op.isDone;
            else co.wait = null;
        }

        internal static IEnumerable<GameObject> ActiveObjects()
        {
            return roots.ToList().SelectMany(r => r.transform.Subtree()).Select(t => t.gameObject).Where(g => g.activeInHierarchy);
        }

        static IEnumerable<Behaviour> LiveBehaviours()
        {
            return ActiveObjects().SelectMany(g => g.components.OfType<Behaviour>()).Where(b => b.enabled).ToList();
        }

        static void CallStarts()
        {
            foreach (Behaviour b in LiveBehaviours())
                if (!b.started && b.awoken && b.isActiveAndEnabled) { b.started = true; Send(b, "Start"); }
        }

        static void Broadcast(string message)
        {
            foreach (Behaviour b in LiveBehaviours())
                if (b.started && b.isActiveAndEnabled) Send(b, message);
        }

        /// <summary>Awake (once) and OnEnable/OnDisable for the objects under go, as their active state now stands.</summary>
        internal static void Refresh(GameObject go)
        {
            if (building || go.destroyed) return;
            foreach (Transform t in go.transform.Subtree())
            {
                GameObject g = t.gameObject;
                foreach (Component c in g.components.ToList())
                {
                    bool active = g.activeInHierarchy && !c.destroyed;
                    if (active && !c.awoken) { c.awoken = true; Send(c, "Awake"); }
                    bool live = g.activeInHierarchy && !c.destroyed && (!(c is Behaviour b) || b.enabled);
                    if (live && !c.live) { c.live = true; Send(c, "OnEnable"); }
                    else if (!live && c.live) { c.live = false; Send(c, "OnDisable"); }
                }
            }
        }


        internal static void DestroyTree(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform t in go.transform.Subtree().Reverse().ToList())
            {
                foreach (Component c in t.gameObject.components.ToList())
                {
                    // Components get OnDestroy without a preceding OnDisable, which Unity sends
                    // first to enabled ones.
                    if (c.awoken) Send(c, "OnDestroy");
                    c.destroyed = true;
                }
                t.gameObject.destroyed = true;
            }
            Transform tr = go.transform;
            if (tr._parent != null) tr._parent.children.Remove(tr);
            roots.Remove(go);
            coroutines.RemoveAll(c => c.owner.destroyed);
        }

        /// <summary>Calls the named method on the component, whatever its access, with one argument where it takes one.</summary>
        public static void Send(Component c, string message, object arg = null)
        {
            Type type = c.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == message && x.GetParameters().Length <= 1);
                methods[(type, message)] = m;
            }
            if (m == null) return;
            try
            {
                object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        static void PhysicsStep()
        {
            foreach (Rigidbody rb in ActiveObjects().SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
            {
                if (rb.isKinematic || rb.destroyed) continue;
                // Drag is ignored here, unlike Unity, which damps the velocity by it.
                if (rb.useGravity) rb.velocity += Physics.gravity * Time.fixedDeltaTime;
                rb.transform.position += rb.velocity * Time.fixedDeltaTime;
            }
            var cols = ActiveObjects().SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
            {
                Bounds bi = cols[i].bounds;
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    // Only overlaps of axis-aligned boxes where at least one collider is a
                    // trigger, between different roots, count here, and no Rigidbody is needed,
                    // whereas Unity needs one on either collider; solid colliders never collide,
                    // and neither OnTriggerStay nor OnTriggerExit is sent.
                    if (!(a.isTrigger || b.isTrigger) || a.transform.root == b.transform.root || !bi.Intersects(b.bounds)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    if (a.isActiveAndEnabled && b.isActiveAndEnabled) a.gameObject.SendMessage("OnTriggerEnter", b);
                    if (a.isActiveAndEnabled && b.isActiveAndEnabled) b.gameObject.SendMessage("OnTriggerEnter", a);
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }
    }
}
