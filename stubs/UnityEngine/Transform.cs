// Stand-in of the Unity engine (UnityEngine): plain, only what the game's scripts call. The hierarchy and its spaces.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;
        internal Transform p;
        internal readonly List<Transform> kids = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value.x, value.y, value.z); }

        public Vector3 position
        {
            get => p == null ? lp : p.TransformPoint(lp);
            set => lp = p == null ? value : p.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => p == null ? lr : p.rotation * lr;
            set => lr = p == null ? value : Quaternion.Inverse(p.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value.x, value.y, value.z); }
        /// <summary>
        /// lossyScale here multiplies the local scales axis by axis and ignores rotation; Unity
        /// derives it from the world matrix, so under a rotated parent with non-uniform scale the
        /// two can differ.
        /// </summary>
        public Vector3 lossyScale => p == null ? ls : Vector3.Scale(p.lossyScale, ls);
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        public Transform parent => p;
        public int childCount => kids.Count;
        public Transform GetChild(int index) => kids[index];

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            if (ReferenceEquals(parent, p)) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool was = gameObject.activeInHierarchy;
            p?.kids.RemoveAll(k => ReferenceEquals(k, this));
            p = parent;
            parent?.kids.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                ls = parent == null ? scale : Vector3.Scale(scale, Vector3.Inverse(parent.lossyScale));
            }
            bool now = gameObject.activeInHierarchy;
            if (now && !was) Engine.Activate(gameObject);
            else if (was && !now) Engine.Deactivate(gameObject);
        }

        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.kids.Find(k => k.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            var v = lp + lr * Vector3.Scale(ls, point);
            return p == null ? v : p.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            if (p != null) point = p.InverseTransformPoint(point);
            return Vector3.Scale(Quaternion.Inverse(lr) * (point - lp), Vector3.Inverse(ls));
        }

        public void LookAt(Transform target)
        {
            var d = target.position - position;
            if (d.magnitude > 1e-6f) rotation = Quaternion.LookRotation(d, Vector3.up);
        }

        public void Rotate(Vector3 eulers) => lr = lr * Quaternion.Euler(eulers.x, eulers.y, eulers.z);

        public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();
    }
}
