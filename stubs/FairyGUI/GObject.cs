// Stand-in for FairyGUI's GObject (the base of every UI object), DisplayObject, EventListener and
// the callback delegates. Each GObject owns a real UnityEngine GameObject (displayObject.gameObject)
// parented like the GObject tree; visible drives its active state and Dispose destroys it.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace FairyGUI
{
    public delegate void EventCallback0();
    public delegate void PlayCompleteCallback();

    /// <summary>A list of handlers. Adding the same method twice keeps one; handlers run at once on Call.</summary>
    public class EventListener
    {
        EventCallback0 cb0;

        public void Add(EventCallback0 callback) { cb0 -= callback; cb0 += callback; }
        public void Call() { cb0?.Invoke(); }
    }

    /// <summary>The Unity side of a GObject: only its GameObject is used by the game.</summary>
    public class DisplayObject
    {
        public GameObject gameObject { get; protected set; }
        internal DisplayObject(GameObject go) { gameObject = go; }
        protected DisplayObject() { }
    }

    /// <summary>Put on every display GameObject, so a pointer click sent through
    /// ExecuteEvents.Execute&lt;IPointerClickHandler&gt; runs the GObject's onClick.</summary>
    public class GObjectClickRelay : MonoBehaviour, IPointerClickHandler
    {
        internal GObject owner;
        public void OnPointerClick(PointerEventData eventData) { if (owner != null) owner.onClick.Call(); }
    }

    public class GObject
    {
        string _name = "";
        internal string _text;
        internal string _icon;
        internal float _x, _y, _z, _width = 100, _height = 100, _scaleX = 1, _scaleY = 1;
        internal bool _visible = true;
        GGroup _group;
        internal Controller gearController;   // visibility gear: shown only on gearPages of this controller
        internal int[] gearPages;

        public readonly DisplayObject displayObject;
        public readonly EventListener onClick;
        public GComponent parent { get; internal set; }
        public bool isDisposed { get; private set; }
        public float alpha = 1;
        public bool grayed;
        public bool touchable = true;
        public bool focusable;
        public int sortingOrder;   // GRoot's render orders its children by it
        public object data;

        public GObject()
        {
            var go = new GameObject(GetType().Name);
            go.AddComponent<GObjectClickRelay>().owner = this;
            displayObject = new DisplayObject(go);
            onClick = new EventListener();
        }

        public string name
        {
            get { return _name; }
            set { _name = value ?? ""; if (displayObject.gameObject) displayObject.gameObject.name = _name; }
        }
        public virtual string text { get { return _text; } set { _text = value; } }
        public virtual string icon { get { return _icon; } set { _icon = value; } }

        /// <summary>Own visibility (set by code or by a gear); the display GameObject is active when this and the group are visible.</summary>
        public bool visible
        {
            get { return _visible; }
            set { if (_visible == value) return; _visible = value; UpdateActive(); }
        }
        public GGroup group
        {
            get { return _group; }
            set { _group = value; UpdateActive(); }
        }
        internal virtual void UpdateActive()
        {
            bool on = _visible && (_group == null || _group._visible);
            if (displayObject.gameObject) displayObject.gameObject.SetActive(on);
        }

        public bool enabled
        {
            get { return !grayed && touchable; }
            set { grayed = !value; touchable = value; }
        }

        public Vector3 position
        {
            get { return new Vector3(_x, _y, _z); }
            set { SetPosition(value.x, value.y, value.z); }
        }
        public void SetPosition(float x, float y, float z)
        {
            _x = x; _y = y; _z = z;
            if (displayObject.gameObject) displayObject.gameObject.transform.localPosition = new Vector3(x, -y, z);
        }

        public Vector2 size { get { return new Vector2(_width, _height); } set { SetSize(value.x, value.y); } }
        public float width { get { return _width; } set { SetSize(value, _height); } }
        public float height { get { return _height; } set { SetSize(_width, value); } }
        public float actualWidth { get { return _width * _scaleX; } }
        public float actualHeight { get { return _height * _scaleY; } }
        public virtual void SetSize(float w, float h) { _width = w; _height = h; }

        public Vector2 scale { get { return new Vector2(_scaleX, _scaleY); } set { SetScale(value.x, value.y); } }
        public float scaleX { get { return _scaleX; } set { SetScale(value, _scaleY); } }
        public void SetScale(float sx, float sy)
        {
            _scaleX = sx; _scaleY = sy;
            if (displayObject.gameObject) displayObject.gameObject.transform.localScale = new Vector3(sx, sy, 1);
        }

        /// <summary>A local point in root (GRoot) coordinates: each ancestor adds its position and scale; a list subtracts its scroll.</summary>
        public Vector2 LocalToRoot(Vector2 pt, GRoot r)
        {
            float x = pt.x, y = pt.y;
            for (GObject o = this; o != null && !(o is GRoot); o = o.parent)
            {
                x = o._x + x * o._scaleX;
                y = o._y + y * o._scaleY;
                if (o.parent is GList list) { x -= list.scrollPane.posX; y -= list.scrollPane.posY; }
            }
            return new Vector2(x, y);
        }

        public void RequestFocus() { GRoot.inst.focus = this; }

        public GComponent asCom { get { return this as GComponent; } }
        public GButton asButton { get { return this as GButton; } }
        public GTextField asTextField { get { return this as GTextField; } }
        public GTextInput asTextInput { get { return this as GTextInput; } }
        public GGraph asGraph { get { return this as GGraph; } }
        public GImage asImage { get { return this as GImage; } }
        public GLoader asLoader { get { return this as GLoader; } }
        public GList asList { get { return this as GList; } }
        public GGroup asGroup { get { return this as GGroup; } }
        public GProgressBar asProgress { get { return this as GProgressBar; } }

        /// <summary>Leaves the parent, stops transitions below, and destroys the display GameObject
        /// (Unity's Object.Destroy: at the end of the current frame, at once outside a frame).</summary>
        public virtual void Dispose()
        {
            if (isDisposed) return;
            if (parent != null) parent.Detach(this);
            MarkDisposed();
            if (displayObject.gameObject) UnityEngine.Object.Destroy(displayObject.gameObject);
        }
        internal virtual void MarkDisposed() { isDisposed = true; }

        /// <summary>What the render shows for this object alone, or null.</summary>
        internal virtual string Shows()
        {
            string s = null;
            if (!string.IsNullOrEmpty(_text)) s = Quote(_text);
            if (!string.IsNullOrEmpty(_icon)) s = (s == null ? "" : s + " ") + "<" + _icon + ">";
            return s;
        }
        internal static string Quote(string t) { return "\"" + t.Replace("\r", "").Replace("\n", "\\n") + "\""; }

        public override string ToString() { return GetType().Name + " " + _name; }
    }
}
