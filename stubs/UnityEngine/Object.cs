// Stand-in of the Unity engine (UnityEngine): plain, only what the game's scripts call. Objects, cloning, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Clones are rebuilt by making each object and component anew and then copying field values,
    /// with references into the copied tree sent to the copies. Unlike Unity, which carries over
    /// only serialized fields, the copy also takes private non-serialized fields and deep-copies
    /// List and Dictionary values.
    /// </summary>
    public class Object
    {
        static int _ids;
        internal int id = ++_ids;
        internal bool destroyed;
        string _name = "";

        public string name
        {
            get => this is Component c ? c.gameObject.name : _name;
            set { if (this is Component c) c.gameObject.name = value; else _name = value; }
        }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => id;
        public override string ToString() => $"{name} ({GetType().FullName})";

        public static void Destroy(Object obj)
        {
            if (!IsNull(obj) && !Engine.toDestroy.Contains(obj)) Engine.toDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.gameObject;
            if (g != null) g.keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, null, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, null, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Clone(original, null, position, rotation);

        static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var o = (Object)original.MemberwiseClone();
                o.id = ++_ids;
                o.name = original.name + "(Clone)";
                CopyFields(original, o, map);
                return (T)o;
            }
            var pairs = new List<(Component, Component)>();
            var root = CloneTree(src, map, pairs);
            foreach (var (a, b) in pairs) CopyFields(a, b, map);
            root.name = src.name + "(Clone)";
            Transform t = root.transform, st = src.transform;
            if (parent != null)
            {
                t.p = parent;
                parent.kids.Add(t);
            }
            else if (position.HasValue)
            {
                t.lp = position.Value;
                t.lr = rotation;
            }
            else
            {
                t.lp = st.position;
                t.lr = st.rotation;
            }
            if (root.activeInHierarchy) Engine.Activate(root);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject s, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(s.name) { tag = s.tag, _active = s._active };
            map[s] = g;
            map[s.transform] = g.transform;
            g.transform.lp = s.transform.lp;
            g.transform.lr = s.transform.lr;
            g.transform.ls = s.transform.ls;
            foreach (var c in s.comps)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = g;
                g.comps.Add(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (var k in s.transform.kids)
            {
                var kt = CloneTree(k.gameObject, map, pairs).transform;
                kt.p = g.transform;
                g.transform.kids.Add(kt);
            }
            return g;
        }

        // Every instance field except the engine's own bookkeeping; references into the clone map go to the clones.
        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != typeof(Object) && t != typeof(Component); t = t.BaseType)
                if (t != typeof(MonoBehaviour))
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(dst, Map(f.GetValue(src), map));
        }

        static object Map(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string) return v;
            var type = v.GetType();
            if (type.IsValueType) return IsInline(type) ? CopyInline(v, type, map) : v;
            if (map.TryGetValue(v, out var m)) return m;
            if (v is UnityEventBase e) return e.CloneFor(x => Map(x, map));
            if (v is Array a && a.Rank == 1)
            {
                var c = (Array)a.Clone();
                for (int i = 0; i < c.Length; i++) c.SetValue(Map(c.GetValue(i), map), i);
                return c;
            }
            if (!type.IsGenericType) return IsInline(type) ? CopyInline(v, type, map) : v;
            var def = type.GetGenericTypeDefinition();
            if (def == typeof(List<>))
            {
                var c = (IList)Activator.CreateInstance(type);
                foreach (var x in (IList)v) c.Add(Map(x, map));
                return c;
            }
            if (def == typeof(Dictionary<,>))
            {
                var c = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry x in (IDictionary)v) c[Map(x.Key, map)] = Map(x.Value, map);
                return c;
            }
            return v;
        }

        // Unity serializes [Serializable] plain classes and structs inline, so a clone gets its own copy.
        static bool IsInline(Type t) => !t.IsPrimitive && !t.IsEnum && t.IsDefined(typeof(SerializableAttribute), false)
            && !typeof(Object).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;

        static object CopyInline(object v, Type t, Dictionary<object, object> map)
        {
            var c = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            if (!t.IsValueType) map[v] = c;
            for (var b = t; b != null && b != typeof(object) && b != typeof(ValueType); b = b.BaseType)
                foreach (var f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(c, Map(f.GetValue(v), map));
            return c;
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Unity calls Awake and OnEnable on a ScriptableObject it creates, but this stub only runs
        /// the constructor.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) => this.header = header;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type m_Type0;
        public RequireComponent(Type requiredComponent) => m_Type0 = requiredComponent;
    }
}
