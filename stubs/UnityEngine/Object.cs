// Stand-in for UnityEngine.Object, GameObject, Component and Behaviour: named objects, components,
// Unity's "fake null" (a destroyed object equals null), Instantiate and Destroy.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name = "";
        public virtual string name { get { return _name; } set { _name = value; } }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object u ? this == u : o == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        /// <summary>A GameObject (or a component's GameObject) is deep-copied into a live object; other objects are shallow-copied.</summary>
        public static Object Instantiate(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return Cloner.Clone(go, null);
            if (original is Component c)
            {
                int i = c.gameObject.components.IndexOf(c);
                return Cloner.Clone(c.gameObject, null).components[i];
            }
            var copy = (Object)original.MemberwiseClone();
            copy.name = original.name + "(Clone)";
            return copy;
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        /// <summary>Deferred to the end of the current frame (immediate outside a frame), as Unity does.</summary>
        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            if (obj is Transform) { Debug.LogError("Can't destroy Transform component; destroy its GameObject instead."); return; }
            if (IsAsset(obj)) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            if (Player.inFrame) { if (!Player.pendingDestroy.Contains(obj)) Player.pendingDestroy.Add(obj); }
            else DestroyNow(obj);
        }

        static bool IsAsset(Object o)
        {
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            return go != null && go.isAsset;
        }

        /// <summary>
        /// No OnDisable or OnDestroy is called on the destroyed components, unlike Unity, which
        /// calls both before the object goes.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                Transform t = go.transform;
                for (int i = t.children.Count - 1; i >= 0; i--) DestroyNow(t.children[i].gameObject);
                for (int i = go.components.Count - 1; i >= 1; i--) DestroyNow(go.components[i]);
                if (t.parentT != null) t.parentT.children.Remove(t);
                t.parentT = null;
                t.destroyed = true;
                go.destroyed = true;
                Player.live.Remove(go);
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject?.components.Remove(c);
                if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); Player.behaviours.Remove(mb); }
            }
            else obj.destroyed = true;
        }
    }

    /// <summary>Implemented by a component that takes an argument from a placeholder file (`Type=arg`).</summary>
    public interface IPlaceholderData { void Load(string arg); }

    public sealed class GameObject : Object
    {
        [ThreadStatic] internal static GameObject constructing;
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal string sceneName;
        bool active = true;
        public string tag = "Untagged";

        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            sceneName = SceneManagement.SceneManager.activeName;
            Add(typeof(Transform));
            if (!asset) Player.live.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); }
        }
        /// <summary>
        /// No OnEnable or OnDisable is called on the components when the state changes, unlike
        /// Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (!value) StopCoroutinesBelow(transform);
        }
        static void StopCoroutinesBelow(Transform t)
        {
            foreach (Component c in t.gameObject.components) (c as MonoBehaviour)?.StopAllCoroutines();
            foreach (Transform ch in t.children) StopCoroutinesBelow(ch);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = Add(type);
            // Awake runs here as soon as the component is added, even on an inactive GameObject,
            // while Unity waits until the GameObject is active.
            if (c is MonoBehaviour mb && !isAsset) mb.Awaken();
            return c;
        }
        internal Component Add(Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                throw new ArgumentException("AddComponent: " + type + " is not a concrete Component");
            if (type == typeof(Transform) && components.Count > 0) return null;
            GameObject saved = constructing;
            constructing = this;
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            catch (TargetInvocationException e) { throw e.InnerException; }
            finally { constructing = saved; }
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour m && !isAsset) Player.behaviours.Add(m);
            return c;
        }

        public T GetComponent<T>() { foreach (Component c in components) if (c is T t) return t; return default(T); }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (Component c in components) if (c is T t) l.Add(t); return l.ToArray(); }

        /// <summary>A live, active object by name, or by path "a/b" (a leading "/" anchors at a root).</summary>
        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string path = rooted ? name.Substring(1) : name;
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject go in Player.live.ToArray())
            {
                if (go.destroyed || go.name != first || !go.activeInHierarchy) continue;
                if (rooted && go.transform.parentT != null) continue;
                if (slash < 0) return go;
                Transform t = go.transform.Find(path.Substring(slash + 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        protected Component() { go = GameObject.constructing; }
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go?.transform; } }
        public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled { get { return enabled && gameObject != null && gameObject.activeInHierarchy; } }
    }

    /// <summary>Deep copy of a GameObject tree for Instantiate.</summary>
    static class Cloner
    {
        internal static GameObject Clone(GameObject src, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject root = Copy(src, parent, map);
            root.name = src.name + "(Clone)";
            var order = new List<Component>();
            foreach (var kv in map) if (kv.Key is Behaviour b) ((Behaviour)kv.Value).enabled = b.enabled;
            foreach (var kv in map)
            {
                if (!(kv.Key is Component sc) || sc is Transform) continue;
                var c = (Component)kv.Value;
                CopyFields(sc, c, map);
                order.Add(c);
                // a placeholder-built component is rebuilt from its argument so that clones share no state
                if (c is IPlaceholderData pd && Placeholder.args.TryGetValue(sc, out string arg)) { pd.Load(arg); Placeholder.args.Add(c, arg); }
            }
            // As with AddComponent, Awake runs on every cloned script whether or not its
            // GameObject is active, unlike Unity, which skips inactive ones until they are
            // activated.
            foreach (Component c in order) if (c is MonoBehaviour mb && !c.destroyed) mb.Awaken();
            return root;
        }

        static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false);
            go.tag = src.tag;
            go.SetActive(src.activeSelf);
            map[src] = go;
            Transform st = src.transform, t = go.transform;
            map[st] = t;
            t.localPositionV = st.localPositionV; t.localScaleV = st.localScaleV; t.localRotationV = st.localRotationV;
            if (parent != null) { t.parentT = parent; parent.children.Add(t); }
            for (int i = 1; i < src.components.Count; i++) map[src.components[i]] = go.Add(src.components[i].GetType());
            foreach (Transform ch in st.children) Copy(ch.gameObject, t, map);
            return go;
        }

        /// <summary>
        /// Every instance field is copied, private, readonly and non-serialized ones included,
        /// while Unity's Instantiate copies only serialized fields and leaves the rest at their
        /// initial values.
        /// </summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type ty = from.GetType(); ty != typeof(MonoBehaviour) && ty != typeof(Behaviour) && ty != typeof(Component); ty = ty.BaseType)
                foreach (FieldInfo f in ty.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(from);
                    if (v is Object o && map.TryGetValue(o, out Object mapped)) v = mapped;
                    f.SetValue(to, v);
                }
        }
    }
}
