// Stand-in for FairyGUI's UIPackage: packages are plain XML views read from
// <Application.dataPath>/Resources/<path>.xml; CreateObject builds a fresh GObject tree from one.
//
// VIEW FORMAT (one file per package, e.g. Resources/ui/main.xml for AddPackage("ui/main")):
//
//   <package name="main">                              name used by GetByName/CreateObject (default: file name)
//     <component name="MainMenu" width="1280" height="720">   a top-level element = one creatable object
//       <controller name="c1" pages="说话1,引导进入训练场,p2" selected="0"/>   pages: names, comma-separated;
//                                                       pages="4" means 4 pages with empty names; selected: default 0
//       <controller name="c1" pages="3" drives="scaler"/>   a page change also sets the page of the controller of
//                                                       the same name of child component "scaler" (a change-page action)
//       <transition name="openAct" duration="0.3"/>    Play's callback runs duration seconds later (default 0: next frame)
//       <transition name="open" visible="true"/>       also shows the component as play starts ("false": hides it at the end)
//       <text name="des" text="[color=#FF0000]hi[/color]"/>     or the text as element content:
//       <text name="tips">a &lt;img src='ui://Lib/x'/&gt; b</text>   (use &#10; for a newline inside an attribute)
//       <input name="title"/>                          GTextInput (also passes asTextField)
//       <button name="CloseBtn" text="关闭"/>          GButton; may hold children like any component
//       <loader name="leader" url="ui://Lib/x"/>  <graph name="fx"/>  <image name="arrow"/>
//       <progress name="hp" value="30" max="100"> <text name="title"/> </progress>
//                                                       value sets the "title" child to the percentage ("30%")
//       <list name="itemList" layout="row"> <item src="heroicon"/> <item name="a"> ... </item> </list>
//                                                       items laid out in one column (default) or one row
//       <group name="TeamList"> <component src="mainHero" name="h1"/> ... </group>
//                                                       the group and then its members become siblings in the
//                                                       parent, each member with .group == the group
//       <component name="account" src="AccountUI" pkg="Lib"/>   an instance of another top-level element of
//                                                       this package or of package pkg (loaded from ui/<pkg>.xml
//                                                       on demand); the referring element's attributes override,
//                                                       its children are added after the referenced ones
//       <component name="scaler"> ... </component>     an inline sub-component (<item> is the same as <component>)
//     </component>
//   </package>
//
// Attributes on any object: name, x, y, width, height (default 100x100), visible="false",
// text, icon, gear="c1:0,2" (visible only on pages 0 and 2 of controller c1 of the enclosing
// component: set at once on every page change; code may still set visible in between).
// A child without a name gets its src name, else "n<index>". Unknown attributes are ignored;
// an unknown element, a missing src or a gear on a missing controller throws while building.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

namespace FairyGUI
{
    public class UIPackage
    {
        static readonly List<UIPackage> packages = new List<UIPackage>();
        readonly Dictionary<string, XElement> items = new Dictionary<string, XElement>();

        public string name { get; private set; }
        public string assetPath { get; private set; }

        /// <summary>Reads Resources/&lt;assetPath&gt;.xml once; adding it again returns the loaded package.</summary>
        public static UIPackage AddPackage(string assetPath)
        {
            UIPackage p = packages.Find(x => x.assetPath == assetPath);
            if (p != null) return p;
            string file = Path.Combine(Application.dataPath, "Resources", assetPath + ".xml");
            if (!File.Exists(file)) throw new Exception("FairyGUI: Cannot load ui package in '" + assetPath + "' (" + file + ")");
            XElement root = XDocument.Load(file).Root;
            p = new UIPackage { assetPath = assetPath, name = (string)root.Attribute("name") ?? Path.GetFileName(assetPath) };
            foreach (XElement e in root.Elements())
                if (e.Attribute("name") != null) p.items[(string)e.Attribute("name")] = e;
            packages.Add(p);
            return p;
        }

        /// <summary>Takes the path given to AddPackage, or the package name.</summary>
        public static void RemovePackage(string packageIdOrName)
        {
            packages.RemoveAll(p => p.assetPath == packageIdOrName || p.name == packageIdOrName);
        }

        public static UIPackage GetByName(string name) { return packages.Find(p => p.name == name); }

        /// <summary>A new object tree, or null (with a warning) if the package is not loaded or has no such item.</summary>
        public static GObject CreateObject(string pkgName, string resName)
        {
            UIPackage p = GetByName(pkgName);
            if (p == null) { Debug.LogWarning("FairyGUI: package not loaded: " + pkgName + " (CreateObject " + resName + ")"); return null; }
            return p.CreateObject(resName);
        }

        public GObject CreateObject(string resName)
        {
            if (!items.TryGetValue(resName, out XElement e)) { Debug.LogWarning("FairyGUI: no " + resName + " in package " + name); return null; }
            return Build(e, this, 0);
        }

        // ---- building a tree from a view ----

        static GObject Build(XElement e, UIPackage pkg, int depth)
        {
            if (depth > 64) throw new Exception("FairyGUI view: nesting too deep at " + e.Name + " " + Attr(e, "name") + " in " + pkg.name);
            string src = Attr(e, "src");
            GObject g;
            if (src != null)
            {
                string pn = Attr(e, "pkg");
                UIPackage from = pn == null ? pkg : GetByName(pn) ?? AddPackage("ui/" + pn);
                if (!from.items.TryGetValue(src, out XElement def))
                    throw new Exception("FairyGUI view: no " + src + " in package " + from.name + " (used in " + pkg.name + ")");
                g = Build(def, from, depth + 1);
            }
            else g = New(e, pkg);
            if (g is GComponent c) AddContent(c, e, pkg, depth);
            Apply(g, e);
            return g;
        }

        static GObject New(XElement e, UIPackage pkg)
        {
            switch (e.Name.LocalName)
            {
                case "component": case "item": return new GComponent();
                case "button": return new GButton();
                case "progress": return new GProgressBar();
                case "list": return new GList();
                case "text": return new GTextField();
                case "input": return new GTextInput();
                case "loader": return new GLoader();
                case "image": return new GImage();
                case "graph": return new GGraph();
                case "group": return new GGroup();
                default: throw new Exception("FairyGUI view: unknown element <" + e.Name + "> in package " + pkg.name);
            }
        }

        static void AddContent(GComponent c, XElement e, UIPackage pkg, int depth)
        {
            var gears = new List<KeyValuePair<GObject, string>>();
            foreach (XElement ce in e.Elements())
            {
                string tag = ce.Name.LocalName;
                if (tag == "controller")
                {
                    var ctl = new Controller { name = Attr(ce, "name") ?? "", parent = c, drives = Attr(ce, "drives") };
                    string pages = Attr(ce, "pages") ?? "";
                    if (int.TryParse(pages, out int n)) ctl.pages.AddRange(Enumerable.Repeat("", n));
                    else if (pages.Length > 0) ctl.pages.AddRange(pages.Split(','));
                    ctl._selected = ctl.pages.Count == 0 ? -1 : 0;
                    if (Attr(ce, "selected") != null) ctl.SetSelectedIndex(int.Parse(Attr(ce, "selected")));
                    c.controllers.Add(ctl);
                }
                else if (tag == "transition")
                    c.transitions.Add(new Transition { name = Attr(ce, "name") ?? "", duration = Float(ce, "duration", 0), owner = c,
                        setsVisible = Attr(ce, "visible") == null ? (bool?)null : Attr(ce, "visible") != "false" });
                else AddChildElement(c, ce, pkg, depth, null, gears);
            }
            foreach (var kv in gears)
            {
                string[] parts = kv.Value.Split(':');
                Controller ctl = c.GetController(parts[0].Trim());
                if (ctl == null) throw new Exception("FairyGUI view: gear on missing controller " + kv.Value + " in " + c.name + " (package " + pkg.name + ")");
                kv.Key.gearController = ctl;
                kv.Key.gearPages = parts.Length < 2 ? new int[0] : parts[1].Split(',').Where(s => s.Trim().Length > 0).Select(s => int.Parse(s.Trim())).ToArray();
                kv.Key.visible = Array.IndexOf(kv.Key.gearPages, ctl.selectedIndex) >= 0;
            }
        }

        static void AddChildElement(GComponent c, XElement ce, UIPackage pkg, int depth, GGroup grp, List<KeyValuePair<GObject, string>> gears)
        {
            GObject g = Build(ce, pkg, depth + 1);
            if (g.name.Length == 0) g.name = "n" + c.children.Count;
            c.AddChild(g);
            if (grp != null) g.group = grp;
            if (Attr(ce, "gear") != null) gears.Add(new KeyValuePair<GObject, string>(g, Attr(ce, "gear")));
            if (g is GGroup members)
                foreach (XElement m in ce.Elements()) AddChildElement(c, m, pkg, depth, members, gears);
        }

        static void Apply(GObject g, XElement e)
        {
            if (Attr(e, "name") != null) g.name = Attr(e, "name");
            if (Attr(e, "width") != null || Attr(e, "height") != null) g.SetSize(Float(e, "width", g.width), Float(e, "height", g.height));
            if (Attr(e, "x") != null || Attr(e, "y") != null) g.SetPosition(Float(e, "x", g.position.x), Float(e, "y", g.position.y), 0);
            if (g is GList list && Attr(e, "layout") != null) { list.row = Attr(e, "layout") == "row"; list.Layout(); }
            if (g is GProgressBar bar)
            {
                if (Attr(e, "max") != null) bar.max = Float(e, "max", 100);
                if (Attr(e, "value") != null) bar.value = Float(e, "value", 0);
            }
            if (Attr(e, "text") != null) g.text = Attr(e, "text");
            else if (g is GTextField && e.Nodes().OfType<XText>().Any()) g.text = string.Concat(e.Nodes().OfType<XText>().Select(t => t.Value)).Trim();
            if (Attr(e, "icon") != null) g.icon = Attr(e, "icon");
            if (g is GLoader loader && Attr(e, "url") != null) loader.url = Attr(e, "url");
            if (Attr(e, "visible") != null) g.visible = Attr(e, "visible") != "false";
        }

        static string Attr(XElement e, string name) { return (string)e.Attribute(name); }
        static float Float(XElement e, string name, float dflt)
        {
            string s = Attr(e, name);
            return s == null ? dflt : float.Parse(s, CultureInfo.InvariantCulture);
        }
    }
}
