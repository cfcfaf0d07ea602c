// Stand-in for UnityEngine.SceneManagement: scenes are placeholder files Resources/scenes/<name>.txt
// (the prefab format, each top-level line a root object). A missing file logs an error and loads an empty scene.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public static class SceneManager
    {
        /// <summary>The scene that new objects belong to (the one the player starts in).</summary>
        internal static string activeName = "main";
        static readonly List<string> loaded = new List<string> { "main" };
        static readonly List<KeyValuePair<AsyncOperation, string>> pending = new List<KeyValuePair<AsyncOperation, string>>();
        const int loadFrames = 3;

        /// <summary>Inside a frame the scene appears at the start of the next frame, as in Unity; outside, at once.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single) Clear();
            if (Player.inFrame) pending.Add(new KeyValuePair<AsyncOperation, string>(new AsyncOperation { progress = 0.9f }, sceneName));
            else Activate(sceneName);
        }
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        /// <summary>Progress grows each frame up to 0.9; the scene is activated in the frame after that once allowSceneActivation is true.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single) Clear();
            var op = new AsyncOperation();
            pending.Add(new KeyValuePair<AsyncOperation, string>(op, sceneName));
            return op;
        }

        /// <summary>Destroys the scene's root objects at once.</summary>
        public static bool UnloadScene(string sceneName)
        {
            pending.RemoveAll(kv => kv.Value == sceneName);
            if (!loaded.Remove(sceneName)) return false;
            foreach (GameObject go in Player.live.ToArray())
                if (!go.destroyed && go.sceneName == sceneName && go.transform.parentT == null) Object.DestroyNow(go);
            return true;
        }

        internal static void Tick()
        {
            foreach (var kv in pending.ToArray())
            {
                AsyncOperation op = kv.Key;
                if (op.progress < 0.9f) { op.progress = System.Math.Min(0.9f, op.progress + 0.9f / loadFrames); continue; }
                if (!op.allowSceneActivation) continue;
                pending.Remove(kv);
                Activate(kv.Value);
                op.progress = 1;
                op.isDone = true;
            }
        }

        static void Activate(string sceneName)
        {
            string file = Path.Combine(Application.dataPath, "Resources", "scenes", sceneName + ".txt");
            if (!loaded.Contains(sceneName)) loaded.Add(sceneName);
            if (loaded.Count == 1) activeName = sceneName;
            if (!File.Exists(file)) { Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: no " + file + "; an empty scene is loaded"); return; }
            var roots = new List<GameObject>();
            Placeholder.Build(file, false, roots);
            foreach (GameObject go in roots) go.sceneName = sceneName;
        }

        /// <summary>Single mode: every loaded scene's root objects go.</summary>
        static void Clear()
        {
            pending.Clear();
            foreach (string s in loaded.ToArray()) UnloadScene(s);
            loaded.Clear();
        }

        internal static void Reset() { pending.Clear(); loaded.Clear(); loaded.Add("main"); activeName = "main"; }
    }
}
