// Stand-in for FairyGUI's widgets: GTextField, GTextInput, GImage (FlipType), GLoader, GGraph,
// GoWrapper, GProgressBar, GButton, GGroup, GList and ScrollPane.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace FairyGUI
{
    /// <summary>Text; UBB and HTML markup are kept as given. Template variables {key} or {key=default}
    /// are replaced in what is shown after SetVar(..).FlushVars(); text itself stays the template.</summary>
    public class GTextField : GObject
    {
        Dictionary<string, string> vars;
        bool varsOn;

        public GTextField() { _text = ""; }
        public override string text { get { return _text; } set { _text = value ?? ""; } }

        public GTextField SetVar(string name, string value)
        {
            if (vars == null) vars = new Dictionary<string, string>();
            vars[name] = value;
            return this;
        }
        public void FlushVars() { varsOn = true; }

        public string displayText
        {
            get
            {
                if (!varsOn) return _text;
                return Regex.Replace(_text, @"\{(\w+)(?:=([^}]*))?\}", m =>
                    vars.TryGetValue(m.Groups[1].Value, out string v) ? v : m.Groups[2].Success ? m.Groups[2].Value : m.Value);
            }
        }
        internal override string Shows() { return displayText.Length > 0 ? Quote(displayText) : null; }
    }

    public class GTextInput : GTextField { }

    public enum FlipType { None, Horizontal, Vertical, Both }

    public class GImage : GObject
    {
        public FlipType flip;
    }

    /// <summary>Shows an image by url ("ui://Lib/x"); icon is the url.</summary>
    public class GLoader : GObject
    {
        public string url { get { return _icon; } set { _icon = value; } }
    }

    /// <summary>A Unity GameObject shown in the UI; the object becomes a child of the graph's display object.</summary>
    public class GoWrapper : DisplayObject
    {
        public bool supportStencil;
        public GoWrapper(GameObject go) { gameObject = go; }
    }

    public class GGraph : GObject
    {
        DisplayObject native;
        /// <summary>Re-parents obj's GameObject under this graph (keeping its local transform). A previous
        /// native object still under this graph is destroyed.</summary>
        public void SetNativeObject(DisplayObject obj)
        {
            Transform mine = displayObject.gameObject ? displayObject.gameObject.transform : null;
            if (native != null && native != obj && native.gameObject && mine != null && native.gameObject.transform.parent == mine)
                UnityEngine.Object.Destroy(native.gameObject);
            native = obj;
            if (obj != null && obj.gameObject && mine != null) obj.gameObject.transform.SetParent(mine, false);
        }
    }

    /// <summary>A component whose "title" child shows the value as a percentage when value is set.</summary>
    public class GProgressBar : GComponent
    {
        float _value, _max = 100;
        public float value { get { return _value; } set { _value = value; UpdateTitle(); } }
        public float max { get { return _max; } set { _max = value; UpdateTitle(); } }
        void UpdateTitle()
        {
            GObject t = GetChild("title");
            if (t != null) t.text = (_max > 0 ? Mathf.FloorToInt(_value / _max * 100) : 0) + "%";
        }
        internal override string Shows()
        {
            string own = base.Shows();
            string v = _value.ToString("0.##", CultureInfo.InvariantCulture) + "/" + _max.ToString("0.##", CultureInfo.InvariantCulture);
            return own == null ? v : own + " " + v;
        }
    }

    /// <summary>A component with a title (its "title" child, or its own text) and a selected state
    /// (mirrored on a controller named "button" when it has one).</summary>
    public class GButton : GComponent
    {
        bool _selected;
        public string title { get { return text; } set { text = value; } }
        public bool selected
        {
            get { return _selected; }
            set
            {
                _selected = value;
                Controller c = GetController("button");
                if (c != null && c.pageCount > 1) c.selectedIndex = value ? 1 : 0;
            }
        }
    }

    /// <summary>Groups siblings: members have group == this and are shown only while the group is visible.</summary>
    public class GGroup : GObject
    {
        internal override void UpdateActive()
        {
            base.UpdateActive();
            if (parent != null) foreach (GObject c in parent.children) if (c.group == this) c.UpdateActive();
        }
    }

    /// <summary>A list of items laid out in one column (default) or one row (layout="row" in the view).</summary>
    public class GList : GComponent
    {
        internal bool row;
        ScrollPane _scrollPane;
        public ScrollPane scrollPane { get { return _scrollPane ?? (_scrollPane = new ScrollPane(this)); } }
        public int numItems { get { return children.Count; } }

        public override GObject AddChildAt(GObject child, int index)
        {
            base.AddChildAt(child, index);
            Layout();
            return child;
        }
        internal void Layout()
        {
            float p = 0;
            foreach (GObject c in children)
            {
                if (row) { c.SetPosition(p, 0, 0); p += c.actualWidth; }
                else { c.SetPosition(0, p, 0); p += c.actualHeight; }
            }
        }

        /// <summary>Scrolls so item index is in view; with setFirst it becomes the first in view (as far as the content allows).</summary>
        public void ScrollToView(int index, bool ani = false, bool setFirst = false)
        {
            GObject item = GetChildAt(index);
            ScrollPane s = scrollPane;
            float start = row ? item._x : item._y, len = row ? item.actualWidth : item.actualHeight;
            float pos = row ? s.posX : s.posY, view = row ? width : height;
            if (setFirst || start < pos) pos = start;
            else if (start + len > pos + view) pos = start + len - view;
            pos = Mathf.Clamp(pos, 0, Math.Max(0, (row ? s.contentWidth : s.contentHeight) - view));
            if (row) s.posX = pos; else s.posY = pos;
        }
    }

    public class ScrollPane
    {
        readonly GList owner;
        internal float posX, posY;
        internal ScrollPane(GList owner) { this.owner = owner; }

        public float contentWidth { get { return owner.row ? owner.children.Sum(c => c.actualWidth) : owner.children.Select(c => c.actualWidth).DefaultIfEmpty(0).Max(); } }
        internal float contentHeight { get { return owner.row ? owner.children.Select(c => c.actualHeight).DefaultIfEmpty(0).Max() : owner.children.Sum(c => c.actualHeight); } }
        public float viewWidth { get { return owner.width; } }
        /// <summary>Horizontal scroll as 0..1 of the overflow (0 when nothing overflows).</summary>
        public float percX
        {
            get { float o = contentWidth - viewWidth; return o > 0 ? posX / o : 0; }
            set { posX = Mathf.Clamp01(value) * Math.Max(0, contentWidth - viewWidth); }
        }
    }
}
