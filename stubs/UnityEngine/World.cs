// Stand-in for the Unity engine, written for this project: the world a host drives. It holds the scene,
// runs the frame loop in Unity's message order, the coroutines and Invokes, clones and destroys objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class World
    {
        internal static List<GameObject> objects = new List<GameObject>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static List<(Object obj, float due)> destroys = new List<(Object, float)>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool inFrame;
        public static int frameCount;

        /// <summary>Called once a frame after coroutines: tweens and animators advance here.</summary>
        public static event Action AfterFrame;
        /// <summary>Called by Reset, for the other stand-ins to drop their state.</summary>
        public static event Action OnReset;

        public static IReadOnlyList<GameObject> Objects => objects;

        public static void Reset()
        {
            foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            Time.time = 0; Time.deltaTime = 0.02f; frameCount = 0;
            Random.rng = new System.Random(1);
            Input.Reset(); Debug.Lines.Clear(); AudioSource.Played.Clear(); Physics2D.Reset();
            Application.quitRequested = false;
            OnReset?.Invoke();
        }

        public static void Run(float seconds, float dt = 0.02f)
        {
            float end = Time.time + seconds - 1e-4f;
            while (Time.time < end) Step(dt);
        }

        public static void Step(float dt = 0.02f)
        {
            inFrame = true;
            frameCount++;
            Time.deltaTime = dt;
            Time.time += dt;
            StartPending();
            // FixedUpdate runs once a step with the frame's dt, where Unity runs it at a fixed
            // timestep, zero or more times a frame.
            foreach (var b in Live()) Send(b, "FixedUpdate");
            Physics2D.Simulate(dt);
            StartPending();
            foreach (var b in Live()) Send(b, "Update");
            RunCoroutines();
            AfterFrame?.Invoke();
            Physics2D.UpdateVisibility();
            RunDestroys();
            Input.EndFrame();
            inFrame = false;
        }

        /// <summary>Turns a scene object into a template: it and its children leave the scene and never run.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.transform.SetParent(null);
            Unregister(go);
            return go;
        }

        internal static void Unregister(GameObject go)
        {
            foreach (var t in go.GetComponentsInChildren<Transform>(true)) { t.go.prefab = true; objects.Remove(t.go); }
        }

        internal static void Register(GameObject go) => objects.Add(go);

        static IEnumerable<MonoBehaviour> Live()
        {
            foreach (var go in objects.ToList())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (var c in go.components.ToList())
                        if (c is MonoBehaviour b && b.enabled && b.started && !b.destroyed && !go.destroyed && go.activeInHierarchy) yield return b;
        }

        /// <summary>Wakes and starts every new behaviour, again until none is left: those a Start makes start before the physics too.</summary>
        static void StartPending()
        {
            List<Behaviour> list;
            while ((list = objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.ToList()).OfType<Behaviour>()
                .Where(b => !b.awoken || !b.started && b.enabled && !b.destroyed).ToList()).Count > 0)
            {
                foreach (var b in list) if (!b.awoken) Awake(b);
                foreach (var b in list)
                    if (!b.started && b.enabled && !b.destroyed && b.go.activeInHierarchy)
                    {
                        b.started = true;
                        if (b is MonoBehaviour m && Send(m, "Start") is IEnumerator e) StartCoroutine(m, e);
                    }
            }
        }

        internal static void Awake(Component c)
        {
            if (c is not Behaviour b || b.awoken) return;
            if (b.go.prefab || (!inFrame && !cloning)) return; // a scene being built: Awake on the next frame
            b.awoken = true;
            if (b is MonoBehaviour m) Send(m, "Awake");
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0);
            return methods[(type, name)] = m;
        }

        internal static object Send(MonoBehaviour b, string message, object arg = null)
        {
            var key = (b.GetType(), message + (arg == null ? "" : "/1"));
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = b.GetType(); t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == message && x.GetParameters().Length == (arg == null ? 0 : 1));
                methods[key] = m;
            }
            if (m == null) return null;
            // A throwing message stops the whole step here, where Unity logs the exception and
            // goes on with the other scripts.
            try { return m.Invoke(b, arg == null ? null : new[] { arg }); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); return null; }
        }

        /// <summary>Sends a message to every behaviour of a game object, disabled ones included.</summary>
        internal static void SendAll(GameObject go, string message, object arg)
        {
            foreach (var c in go.components.ToList())
                if (c is MonoBehaviour b && !b.destroyed && !go.destroyed) Send(b, message, arg);
        }

        // ---- coroutines and Invokes ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines) if (co.owner == (object)owner) co.done = true;
        }

        static void Advance(Coroutine co)
        {
            co.waitFor = null; co.wakeTime = -1; co.wakeFrame = 0;
            while (co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                if (!top.MoveNext()) { co.stack.Pop(); continue; }
                switch (top.Current)
                {
                    case WaitForSeconds w: co.wakeTime = Time.time + w.seconds; return;
                    case IEnumerator inner: co.stack.Push(inner); continue;
                    case Coroutine other: if (other.done) continue; co.waitFor = other; return;
                    // Any other yielded value waits one frame, so WaitForFixedUpdate and
                    // WaitForEndOfFrame also resume on the next frame's coroutine pass, not after
                    // physics or rendering as in Unity.
                    default: co.wakeFrame = frameCount + 1; return;
                }
            }
            co.done = true;
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done) continue;
                if (co.owner.destroyed || co.owner.go.destroyed) { co.done = true; continue; }
                bool ready = co.waitFor != null ? co.waitFor.done
                    : co.wakeTime >= 0 ? Time.time >= co.wakeTime - 1e-5f : frameCount >= co.wakeFrame;
                if (ready) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var inv in invokes.Where(i => Time.time >= i.due - 1e-5f).ToList())
            {
                invokes.Remove(inv);
                if (inv.owner.destroyed || inv.owner.go.destroyed) continue;
                var m = FindMethod(inv.owner.GetType(), inv.method);
                if (m == null) Debug.LogError($"Trying to Invoke method: {inv.owner.GetType().Name}.{inv.method} couldn't be called.");
                else m.Invoke(inv.owner, null);
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time) => invokes.Add((owner, method, Time.time + time));

        // ---- destroy ----
        internal static void Destroy(Object obj, float t)
        {
            if (obj is null || obj.destroyed) return;
            destroys.Add((obj, Time.time + t));
        }

        static void RunDestroys()
        {
            foreach (var d in destroys.Where(d => Time.time >= d.due - 1e-5f).ToList())
            {
                destroys.Remove(d);
                if (d.obj.destroyed) continue;
                // Objects go without the OnDisable or OnDestroy messages that Unity sends.
                if (d.obj is GameObject go)
                {
                    go.transform.parent_?.children.Remove(go.transform);
                    foreach (var t in go.GetComponentsInChildren<Transform>(true))
                    {
                        t.go.destroyed = true;
                        foreach (var c in t.go.components) c.destroyed = true;
                        objects.Remove(t.go);
                    }
                }
                else if (d.obj is Component c && c is not Transform)
                {
                    c.destroyed = true;
                    c.go.components.Remove(c);
                }
            }
            destroys.RemoveAll(d => d.obj.destroyed);
        }

        // ---- instantiate ----
        static bool cloning;

        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            var src = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var root = CloneTree(src, null, map);
            root.name = src.name + "(Clone)";
            root.transform.localPosition = position ?? src.transform.position;
            root.transform.localRotation = rotation ?? src.transform.rotation;
            foreach (var c in map.Values.OfType<Component>()) Remap(c, map);
            cloning = true;
            // Only Awake runs at once, where Unity also sends OnEnable to each enabled behaviour
            // of the clone.
            try { foreach (var g in map.Values.OfType<GameObject>().Where(g => g.activeInHierarchy).ToList()) foreach (var c in g.components.ToList()) Awake(c); }
            finally { cloning = false; }
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name, false) { tag = src.tag, layer = src.layer, activeSelf_ = src.activeSelf_ };
            map[src] = g;
            foreach (var comp in src.components)
            {
                // Every field is copied, private and unserialized ones included, where Unity's
                // Instantiate copies only serialized fields and leaves the rest at their initial
                // values.
                var c = (Component)comp.ShallowCopy();
                c.go = g;
                if (c is Behaviour b) { b.started = false; b.awoken = false; }
                if (c is Transform t) { t.children = new List<Transform>(); t.parent_ = parent; parent?.children.Add(t); }
                map[comp] = c;
                g.components.Add(c);
            }
            objects.Add(g);
            foreach (var child in src.transform.children.ToList()) CloneTree(child.go, g.transform, map);
            return g;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            if (c is Transform) return;
            for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.Name == "go") continue;
                    var v = f.GetValue(c);
                    if (v is Object o) { if (map.TryGetValue(o, out var n)) f.SetValue(c, n); }
                    else if (v is Array arr)
                    {
                        var copy = (Array)arr.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out var n)) copy.SetValue(n, i);
                        f.SetValue(c, copy);
                    }
                    else if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var copy = (IList)Activator.CreateInstance(v.GetType());
                        foreach (var e in list) copy.Add(e is Object eo && map.TryGetValue(eo, out var n) ? n : e);
                        f.SetValue(c, copy);
                    }
                    else if (v is ICloneOnInstantiate k) f.SetValue(c, k.CloneForCopy());
                }
        }
    }

    /// <summary>Engine data that each copy of an object owns (a renderer's material, an animator's state).</summary>
    internal interface ICloneOnInstantiate { object CloneForCopy(); }
}
