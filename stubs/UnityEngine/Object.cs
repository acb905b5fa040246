// Stand-in for the Unity engine, written for this project: objects, components, behaviours, the hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        public virtual string name { get => _name; set => _name = value; }
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        /// <summary>
        /// Plain reference equality in this stub; Unity's Equals also counts a destroyed object as
        /// equal to null, as == does here.
        /// </summary>
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives only the name, where Unity appends the type in parentheses.
        /// </summary>
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => World.Clone(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => World.Clone(original, position, rotation);
        public static void Destroy(Object obj) => World.Destroy(obj, 0);
        public static void Destroy(Object obj, float t) => World.Destroy(obj, t);
        public static void DestroyObject(Object obj) => World.Destroy(obj, 0);
        public static void DestroyObject(Object obj, float t) => World.Destroy(obj, t);
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in World.objects.ToList())
                if (go.activeInHierarchy && !go.destroyed)
                {
                    if (go is T g) return g;
                    foreach (var c in go.components) if (c is T t && !c.destroyed) return t;
                }
            return null;
        }
        internal Object ShallowCopy() => (Object)MemberwiseClone();
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public override string name { get => go.name; set => go.name = value; }
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public T GetComponent<T>() where T : class => go.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : class => go.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() where T : class => go.GetComponentInParent<T>();
        public T[] GetComponentsInChildren<T>() where T : class => go.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        /// <summary>
        /// Setting this sends no OnEnable or OnDisable here, unlike Unity, which sends them.
        /// </summary>
        public bool enabled { get => _enabled; set => _enabled = value; }
        internal bool started, awoken;
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal float wakeTime = -1;
        internal int wakeFrame;
        internal Coroutine waitFor;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Starts even when the game object is inactive, where Unity logs an error and starts
        /// nothing.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) => World.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName)
        {
            var m = World.FindMethod(GetType(), methodName);
            if (m == null) { Debug.LogError($"Coroutine '{methodName}' couldn't be started: no such method on {GetType().Name}"); return null; }
            return World.StartCoroutine(this, (IEnumerator)m.Invoke(this, null));
        }
        public void Invoke(string methodName, float time) => World.Invoke(this, methodName, time);
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool activeSelf_ = true;
        internal bool prefab;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            var t = new Transform { go = this };
            components.Add(t);
            World.Register(this);
        }
        internal GameObject(string name, bool register) { this.name = name; }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeSelf_;
        public bool activeInHierarchy => activeSelf_ && (transform.parent is null || transform.parent.go.activeInHierarchy);
        /// <summary>
        /// Sends no OnEnable, OnDisable or Awake, unlike Unity; turning off only stops coroutines
        /// on this object and its children.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf_ == value) return;
            activeSelf_ = value;
            if (!value) foreach (var c in GetComponentsInChildren<MonoBehaviour>(true)) World.StopCoroutines(c);
        }

        public T GetComponent<T>() where T : class
        {
            foreach (var c in components) if (c is T t && !c.destroyed) return t;
            return null;
        }
        public T[] GetComponents<T>() where T : class => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>() where T : class => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }
        static void Collect<T>(GameObject g, List<T> list, bool inactive) where T : class
        {
            if (!inactive && !g.activeSelf_) return;
            foreach (var c in g.components) if (c is T t && !c.destroyed) list.Add(t);
            foreach (var ch in g.transform.children) Collect(ch.go, list, inactive);
        }
        public T GetComponentInParent<T>() where T : class
        {
            // Inactive objects are searched too, where Unity by default skips them.
            for (var t = transform; t != null; t = t.parent) { var c = t.go.GetComponent<T>(); if (c != null) return c; }
            return null;
        }
        public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));
        /// <summary>
        /// Awake runs at once only inside a frame step or a clone, otherwise on the next frame;
        /// Unity wakes an added behaviour on an active object at once.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (components.All(c => !req.type.IsInstanceOfType(c))) AddComponent(req.type);
            var comp = (Component)Activator.CreateInstance(type);
            comp.go = this;
            components.Add(comp);
            if (!prefab && activeInHierarchy) World.Awake(comp);
            return comp;
        }
        /// <summary>
        /// An unknown tag gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
            => World.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy && !g.destroyed);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parent_;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent { get => parent_; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        /// <summary>
        /// Matches only a direct child's name, where Unity's Find also takes a slash-separated
        /// path.
        /// </summary>
        public Transform FindChild(string n) => children.FirstOrDefault(c => c.name == n);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Vector3 lossyScale => parent_ == null ? localScale : Vector3.Scale(parent_.lossyScale, localScale);
        public Vector3 position
        {
            get => parent_ == null ? localPosition : parent_.TransformPoint(localPosition);
            set => localPosition = parent_ == null ? value : parent_.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parent_ == null ? localRotation : parent_.rotation * localRotation;
            set => localRotation = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value;
        }
        public Vector3 eulerAngles => rotation.eulerAngles;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = Quaternion.Inverse(rotation) * (p - position);
            var s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }

        public void SetParent(Transform p)
        {
            if (p == this) return;
            var pos = position; var rot = rotation; var scale = lossyScale;
            parent_?.children.Remove(this);
            parent_ = p;
            p?.children.Add(this);
            if (p != null && p.go.prefab) World.Unregister(go);
            position = pos; rotation = rot;
            var ps = p == null ? new Vector3(1, 1, 1) : p.lossyScale;
            localScale = new Vector3(ps.x == 0 ? scale.x : scale.x / ps.x, ps.y == 0 ? scale.y : scale.y / ps.y, ps.z == 0 ? scale.z : scale.z / ps.z);
        }
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parent_) if (t == p) return true; return false; }
        public void Translate(Vector3 v) => position += rotation * v;
        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
    }
}
