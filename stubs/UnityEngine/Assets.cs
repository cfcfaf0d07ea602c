// Stand-in for UnityEngine.Resources, TextAsset, AudioClip and AudioSource, and the reader of the
// placeholder files (.prefab and scenes/<name>.txt) described below.
//
// Placeholder format: one GameObject per line, two spaces of indent per depth, fields separated by " | ":
// the name first, then optional "@x,y,z" (localPosition), then components "TypeName" or "TypeName=arg".
// A type is found by simple name in the loaded assemblies (global namespace, UnityEngine* or Spine*).
// A component implementing IPlaceholderData gets its arg through Load(arg). Lines starting with '#' are comments.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] data) { this.data = data; }
        public string text { get { return Utf8(data); } }
        public byte[] bytes { get { return data; } }
        internal static string Utf8(byte[] b)
        {
            bool bom = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF;
            return bom ? Encoding.UTF8.GetString(b, 3, b.Length - 3) : Encoding.UTF8.GetString(b);
        }
        public override string ToString() { return text; }
    }

    public class AudioClip : Object { }

    /// <summary>Plays nothing: it keeps its settings.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public void Play() { }
        public void PlayDelayed(float delay) { }
        public void PlayOneShot(AudioClip clip) { }
        public void Pause() { }
        public void UnPause() { }
        public void Stop() { }
    }

    /// <summary>Loads from &lt;output&gt;/Resources: &lt;path&gt;.prefab gives a GameObject asset, .txt/.xml/.json/.bytes a TextAsset; else null.</summary>
    public static class Resources
    {
        static readonly string[] textExts = { ".txt", ".xml", ".json", ".bytes" };
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (cache.TryGetValue(path, out Object o) && o != null) return o;
            string basePath = Path.Combine(Application.dataPath, "Resources", path);
            o = null;
            if (File.Exists(basePath + ".prefab")) o = Placeholder.Build(basePath + ".prefab", true, null);
            else
                foreach (string ext in textExts)
                    if (File.Exists(basePath + ext)) { o = new TextAsset(File.ReadAllBytes(basePath + ext)) { name = Path.GetFileName(path) }; break; }
            if (o != null) cache[path] = o;
            return o;
        }
        /// <summary>
        /// The file is picked before the type is tested, so where a .prefab and a text file share a
        /// path, Load&lt;TextAsset&gt; gives null here, whereas Unity returns only an asset of type
        /// T and would load the text file.
        /// </summary>
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }

        /// <summary>
        /// Returns an operation that is already done and frees nothing, since the cache keeps every
        /// loaded asset; Unity unloads assets that nothing references, over later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { progress = 1, isDone = true }; }
        internal static void UnloadAll() { cache.Clear(); }
    }

    /// <summary>Builds GameObjects from placeholder files.</summary>
    static class Placeholder
    {
        /// <summary>The argument each placeholder-built component was given, to rebuild clones from.</summary>
        internal static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Component, string> args =
            new System.Runtime.CompilerServices.ConditionalWeakTable<Component, string>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        /// <summary>A prefab (asset) gives one root; a scene (live) gives its root objects, all returned in order.</summary>
        internal static GameObject Build(string file, bool asset, List<GameObject> roots)
        {
            var stack = new List<Transform>();
            GameObject first = null;
            int lineNo = 0;
            foreach (string raw in File.ReadAllLines(file))
            {
                lineNo++;
                string line = raw.TrimEnd();
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                int indent = line.Length - line.TrimStart(' ').Length, depth = indent / 2;
                if (depth > stack.Count) { Debug.LogError(file + ":" + lineNo + ": indent too deep"); depth = stack.Count; }
                string[] fields = line.Trim().Split(new[] { " | " }, StringSplitOptions.None);
                var go = new GameObject(fields[0].Trim(), asset);
                stack.RemoveRange(depth, stack.Count - depth);
                if (depth > 0) go.transform.SetParent(stack[depth - 1], false);
                else if (roots != null) roots.Add(go);
                else if (first != null) Debug.LogError(file + ":" + lineNo + ": a prefab has one root");
                stack.Add(go.transform);
                if (first == null) first = go;
                var added = new List<KeyValuePair<Component, string>>();
                for (int i = 1; i < fields.Length; i++)
                {
                    string f = fields[i].Trim();
                    if (f.StartsWith("@")) { go.transform.localPosition = ParseVector(f.Substring(1)); continue; }
                    int eq = f.IndexOf('=');
                    string typeName = eq < 0 ? f : f.Substring(0, eq), arg = eq < 0 ? null : f.Substring(eq + 1);
                    Type t = FindType(typeName);
                    if (t == null) { Debug.LogError(file + ":" + lineNo + ": no component type " + typeName); continue; }
                    Component c = t == typeof(Transform) ? go.transform : asset ? go.Add(t) : go.AddComponent(t);
                    added.Add(new KeyValuePair<Component, string>(c, arg));
                }
                foreach (var kv in added)
                    if (kv.Value != null && kv.Key is IPlaceholderData pd)
                    {
                        args.AddOrUpdate(kv.Key, kv.Value);
                        try { pd.Load(kv.Value); } catch (Exception e) { Debug.LogError(e); }
                    }
            }
            return first;
        }

        static Vector3 ParseVector(string s)
        {
            string[] p = s.Split(',');
            float F(int i) { return i < p.Length ? float.Parse(p[i].Trim(), CultureInfo.InvariantCulture) : 0; }
            return new Vector3(F(0), F(1), F(2));
        }

        static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type found)) return found;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types; }
                foreach (Type t in all)
                {
                    if (t == null || t.Name != name || !typeof(Component).IsAssignableFrom(t)) continue;
                    string ns = t.Namespace ?? "";
                    if (ns == "" || ns.StartsWith("UnityEngine") || ns.StartsWith("Spine")) { found = t; break; }
                }
                if (found != null) break;
            }
            return types[name] = found;
        }
    }
}
