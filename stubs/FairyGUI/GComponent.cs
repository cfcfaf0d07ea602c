// Stand-in for FairyGUI's GComponent (a container with controllers and transitions), GRoot (the
// screen, with a text render), Controller, Transition and StageCamera.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace FairyGUI
{
    public class GComponent : GObject
    {
        internal readonly List<GObject> children = new List<GObject>();
        internal readonly List<Controller> controllers = new List<Controller>();
        internal readonly List<Transition> transitions = new List<Transition>();
        public bool fairyBatching;

        public int numChildren { get { return children.Count; } }

        public GObject AddChild(GObject child) { return AddChildAt(child, children.Count); }
        /// <summary>Adds (or, if already a child, moves) the child to index; its GameObject follows.</summary>
        public virtual GObject AddChildAt(GObject child, int index)
        {
            if (child.parent == this) { children.Remove(child); index = Math.Min(index, children.Count); }
            else if (child.parent != null) child.parent.RemoveChild(child);
            children.Insert(index, child);
            child.parent = this;
            if (child.displayObject.gameObject && displayObject.gameObject)
            {
                child.displayObject.gameObject.transform.SetParent(displayObject.gameObject.transform, false);
                child.SetPosition(child._x, child._y, child._z);
            }
            return child;
        }

        public GObject RemoveChild(GObject child) { return RemoveChild(child, false); }
        public GObject RemoveChild(GObject child, bool dispose)
        {
            if (child.parent != this) return child;
            Detach(child);
            if (dispose) child.Dispose();
            else if (child.displayObject.gameObject) child.displayObject.gameObject.transform.SetParent(null, false);
            return child;
        }
        public void RemoveChildren() { foreach (GObject c in children.ToArray()) RemoveChild(c); }
        internal void Detach(GObject child) { children.Remove(child); child.parent = null; }

        public GObject GetChild(string name) { return children.FirstOrDefault(c => c.name == name); }
        public GObject GetChildAt(int index)
        {
            if (index < 0 || index >= children.Count)
                throw new ArgumentOutOfRangeException("index", "GetChildAt(" + index + ") on " + name + " with " + children.Count + " children");
            return children[index];
        }
        public GObject[] GetChildren() { return children.ToArray(); }

        public Controller GetController(string name) { return controllers.FirstOrDefault(c => c.name == name); }
        public Transition GetTransition(string name) { return transitions.FirstOrDefault(t => t.name == name); }

        public void MakeFullScreen() { SetSize(GRoot.inst.width, GRoot.inst.height); }

        /// <summary>A component's text is its "title" child's text when it has one (a label or button); else its own.</summary>
        public override string text
        {
            get { GObject t = GetChild("title"); return t != null ? t.text : _text; }
            set { GObject t = GetChild("title"); if (t != null) t.text = value; else _text = value; }
        }
        /// <summary>Likewise the icon goes to an "icon" child when there is one.</summary>
        public override string icon
        {
            get { GObject t = GetChild("icon"); return t != null ? t.icon : _icon; }
            set { GObject t = GetChild("icon"); if (t != null) t.icon = value; else _icon = value; }
        }

        /// <summary>Visibility gears of this component's children follow controller c.</summary>
        internal void ApplyGears(Controller c)
        {
            foreach (GObject ch in children.ToArray())
                if (ch.gearController == c) ch.visible = Array.IndexOf(ch.gearPages, c.selectedIndex) >= 0;
        }

        internal override void MarkDisposed()
        {
            base.MarkDisposed();
            foreach (Transition t in transitions) t.Stop();
            foreach (GObject c in children) c.MarkDisposed();
        }
    }

    /// <summary>The screen. Render() gives what is shown as text.</summary>
    public class GRoot : GComponent
    {
        static GRoot _inst;
        /// <summary>The one root; made again if Player.Reset destroyed its GameObject.</summary>
        public static GRoot inst
        {
            get
            {
                if (_inst == null || !_inst.displayObject.gameObject) _inst = new GRoot();
                return _inst;
            }
        }

        /// <summary>Render hook: the object for which it answers true gets its line marked with "> ".
        /// The game's remote code sets it (e.g. to the current TV button's gobj).</summary>
        public static Func<GObject, bool> isFocused;

        /// <summary>Set by GObject.RequestFocus (text input focus). A focused GTextInput takes the
        /// text typed in a frame (Input.inputString).</summary>
        public GObject focus;

        GRoot()
        {
            name = "GRoot";
            SetSize(1280, 720);
            StageCamera.CheckMainCamera();
            Player.OnFrame += dt =>
            {
                if (focus is GTextInput input && !input.isDisposed && Input.inputString.Length > 0)
                    input.text += Input.inputString;
            };
        }

        /// <summary>One line per visible object that shows something (text in quotes, icon or loader url
        /// in &lt;&gt;, progress value/max), and one name line per component above such a line;
        /// two spaces of indent per depth; children in sortingOrder (stable); the focused object is
        /// prefixed with "> ". Newlines in text appear as \n.</summary>
        public string Render()
        {
            var sb = new StringBuilder();
            foreach (GObject c in Ordered(this)) RenderObj(c, 0, sb);
            return sb.ToString();
        }

        static IEnumerable<GObject> Ordered(GComponent c) { return c.children.OrderBy(o => o.sortingOrder).ToList(); }

        static void RenderObj(GObject o, int depth, StringBuilder sb)
        {
            GameObject go = o.displayObject.gameObject;
            if (!go || !go.activeSelf) return;
            string shows = o.Shows();
            bool focused = isFocused != null && isFocused(o);
            var sub = new StringBuilder();
            if (o is GComponent com) foreach (GObject c in Ordered(com)) RenderObj(c, depth + 1, sub);
            if (shows == null && !focused && sub.Length == 0) return;
            sb.Append(' ', depth * 2);
            if (focused) sb.Append("> ");
            sb.Append(o.name);
            if (shows != null) sb.Append(' ').Append(shows);
            sb.Append('\n').Append(sub);
        }
    }

    /// <summary>Named pages; changing the selected page applies the visibility gears at once.</summary>
    public class Controller
    {
        public string name;
        public GComponent parent { get; internal set; }
        public readonly EventListener onChanged;
        internal readonly List<string> pages = new List<string>();
        internal int _selected;
        internal string drives;   // the child whose controller of this name follows the page

        public Controller() { onChanged = new EventListener(); }

        public int pageCount { get { return pages.Count; } }
        public string GetPageName(int index) { return pages[index]; }

        /// <summary>-1 means no page; past the last page throws. A change applies gears, then fires onChanged.</summary>
        public int selectedIndex
        {
            get { return _selected; }
            set { if (Select(value)) onChanged.Call(); }
        }
        /// <summary>As selectedIndex, but without onChanged (as FairyGUI does).</summary>
        public void SetSelectedIndex(int value) { Select(value); }

        public string selectedPage
        {
            get { return _selected < 0 ? null : pages[_selected]; }
            set { int i = pages.IndexOf(value); if (i >= 0) selectedIndex = i; }
        }

        internal bool Select(int value)
        {
            if (value < -1 || value >= pages.Count)
                throw new IndexOutOfRangeException("controller " + name + (parent != null ? " of " + parent.name : "") + ": page " + value + " of " + pages.Count);
            if (value == _selected) return false;
            _selected = value;
            parent?.ApplyGears(this);
            if (drives != null) parent.GetChild(drives).asCom.GetController(name).Select(value);
            return true;
        }
    }

    /// <summary>A timed effect with no visible change: Play's callback runs once its time has passed on
    /// the simulated clock (UnityEngine.Player.OnFrame). Stop, or Play again, cancels without the callback.</summary>
    public class Transition
    {
        public string name;
        public float duration;
        internal GComponent owner;
        /// <summary>A visibility key on the owner: true shows it as play starts, false hides it at the end.</summary>
        internal bool? setsVisible;
        float left;
        PlayCompleteCallback onComplete;
        static readonly List<Transition> running = new List<Transition>();

        public bool playing { get { return running.Contains(this); } }

        public void Play() { Play(1, 0, null); }
        public void Play(PlayCompleteCallback onComplete) { Play(1, 0, onComplete); }
        /// <summary>times &lt; 0 plays until stopped (no callback).</summary>
        public void Play(int times, float delay, PlayCompleteCallback onComplete)
        {
            Stop();
            left = times < 0 ? float.PositiveInfinity : delay + duration * Math.Max(times, 1);
            this.onComplete = onComplete;
            if (setsVisible == true && owner != null) owner.visible = true;
            running.Add(this);
            Player.OnFrame -= Tick;
            Player.OnFrame += Tick;
        }

        public void Stop() { running.Remove(this); onComplete = null; }

        static void Tick(float dt)
        {
            foreach (Transition t in running.ToArray())
            {
                if (!running.Contains(t)) continue;
                if (t.owner != null && (t.owner.isDisposed || !t.owner.displayObject.gameObject)) { t.Stop(); continue; }
                t.left -= dt;
                if (t.left > 1e-5f) continue;
                PlayCompleteCallback cb = t.onComplete;
                t.Stop();
                if (t.setsVisible == false && t.owner != null && !t.owner.isDisposed) t.owner.visible = false;
                try { cb?.Invoke(); }
                catch (Exception e) { Debug.LogError(e); }
            }
        }
    }

    /// <summary>The UI camera; made with GRoot.</summary>
    public class StageCamera : MonoBehaviour
    {
        public static Camera main;
        internal static void CheckMainCamera()
        {
            if (main) return;
            var go = new GameObject("Stage Camera");
            main = go.AddComponent<Camera>();
            go.AddComponent<StageCamera>();
        }
    }
}
