// Stand-in of the Unity engine (UnityEngine): plain, only what the game's scripts call. GameObject and components.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool _active = true, template, sleeping, keep;
        readonly Transform _transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            comps.Add(_transform = new Transform { gameObject = this });
            Engine.Register(this);
        }

        public GameObject gameObject => this;
        public Transform transform => _transform;
        /// <summary>
        /// This stub accepts any string as a tag, unlike Unity, which throws when the tag is not
        /// defined.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && (_transform.p == null || _transform.p.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_active == value) return;
            bool was = activeInHierarchy;
            _active = value;
            if (activeInHierarchy) Engine.Activate(this);
            else if (was) Engine.Deactivate(this);
        }

        /// <summary>
        /// A tag that is not defined just gives false in this stub, unlike Unity, which logs an
        /// error.
        /// </summary>
        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (!comps.Exists(c => r.m_Type0.IsInstanceOfType(c))) AddComponent(r.m_Type0);
            var n = (Component)Activator.CreateInstance(componentType, true);
            n.gameObject = this;
            comps.Add(n);
            if (activeInHierarchy) Engine.WakeOne(this);
            return n;
        }

        public T GetComponent<T>()
        {
            foreach (var c in comps) if (c is T t && !c.destroyed) return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var r = new List<T>();
            foreach (var c in comps) if (c is T t && !c.destroyed) r.Add(t);
            return r.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            var r = GetComponentsInChildren<T>();
            return r.Length > 0 ? r[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var r = new List<T>();
            GetComponentsInChildren(includeInactive, r);
            return r.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            result.Clear();
            Collect(this, includeInactive, result);
        }

        static void Collect<T>(GameObject g, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            foreach (var c in g.comps) if (c is T t && !c.destroyed) result.Add(t);
            foreach (var k in g._transform.kids) Collect(k.gameObject, includeInactive, result);
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.objects.Find(g => !g.destroyed && !g.template && g.activeInHierarchy && g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour b) Engine.EnabledChanged(b);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
        public void StopCoroutine(Coroutine routine) => routine.done = true;
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.now + time));
        public static void print(object message) => Debug.Log(message);
    }
}
