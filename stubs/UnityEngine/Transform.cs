// Stand-in for UnityEngine.Transform: the hierarchy (parent, children, Find by name or path) and
// position/scale/rotation. World position = parent position + parent scale * local position (rotation is kept, not applied).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPositionV, localScaleV = Vector3.one;
        internal Quaternion localRotationV = Quaternion.identity;

        public Vector3 localPosition { get { return localPositionV; } set { localPositionV = value; } }
        public Vector3 localScale { get { return localScaleV; } set { localScaleV = value; } }
        public Quaternion localRotation { get { return localRotationV; } set { localRotationV = value; } }
        internal Vector3 lossyScale { get { return parentT == null ? localScaleV : Vector3.Scale(parentT.lossyScale, localScaleV); } }
        public Vector3 position
        {
            get { return parentT == null ? localPositionV : parentT.position + Vector3.Scale(parentT.lossyScale, localPositionV); }
            set { localPositionV = parentT == null ? value : Unscale(value - parentT.position, parentT.lossyScale); }
        }
        static Vector3 Unscale(Vector3 v, Vector3 s)
        {
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        internal Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if ((object)p != null && p.destroyed) p = null;
            for (Transform a = p; a != null; a = a.parentT)
                if (a == this) { Debug.LogError("SetParent: a transform can't become its own descendant"); return; }
            Vector3 world = position;
            if (parentT != null) parentT.children.Remove(this);
            if (p != null) gameObject.sceneName = p.root.gameObject.sceneName;
            parentT = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays) position = world;
        }

        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Enumerates a copy of the child list taken when the loop starts, so reparenting children
        /// inside a foreach skips none of them, unlike Unity, whose enumerator reads the live child
        /// list by index.
        /// </summary>
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        /// <summary>A child by name, or a descendant by path "a/b/c" (one level per segment).</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform hit = null;
                foreach (Transform c in t.children) if (c.name == part) { hit = c; break; }
                if (hit == null) return null;
                t = hit;
            }
            return t;
        }
        /// <summary>The old Unity spelling of Find.</summary>
        public Transform FindChild(string n) { return Find(n); }
    }
}
