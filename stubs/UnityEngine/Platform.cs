// Stand-in for UnityEngine.Application, RuntimePlatform, Screen, Debug, PlayerPrefs, WWW,
// AndroidJavaClass/AndroidJavaObject (off Android: they throw) and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform { Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        /// <summary>The output folder.</summary>
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        /// <summary>GAME_DATA_DIR if set, else $HOME/.game-data; created when read.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-data");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        /// <summary>
        /// Fixed at LinuxPlayer in this stub, while Unity reports the platform the player actually
        /// runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static int targetFrameRate = -1;
        /// <summary>Ends the frame loop (sets Player.quit).</summary>
        public static void Quit() { Player.quit = true; }
    }

    public static class Screen
    {
        public static int sleepTimeout = -2;
        /// <summary>
        /// Fixed values in this stub, while Unity reports the real screen or window size.
        /// </summary>
        public static int width = 1920, height = 1080;
    }

    /// <summary>Logs to standard error; standard output is the game's screen.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    /// <summary>Keys and values kept in memory and saved to persistentDataPath/playerprefs.txt (key TAB type TAB value per line).</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static Dictionary<string, string> Values
        {
            get
            {
                string file = FilePath;
                if (values != null && loadedFrom == file) return values;
                values = new Dictionary<string, string>();
                loadedFrom = file;
                if (File.Exists(file))
                    foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                    }
                return values;
            }
        }
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out string v) && v.StartsWith("i") && int.TryParse(v.Substring(1), out int i) ? i : defaultValue;
        }
        /// <summary>
        /// Each SetInt writes the whole file at once, while Unity keeps changes in memory until
        /// Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = "i" + value; Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in Values) sb.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
            File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
        }
    }

    /// <summary>Reads a local file (a bare path or a file:// URL) at once; a missing file gives an error and no bytes.</summary>
    public class WWW
    {
        public readonly string url;
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        /// <summary>
        /// Always true here because the constructor reads the file at once, while Unity's WWW loads
        /// asynchronously and is not done straight away.
        /// </summary>
        public bool isDone { get { return true; } }
        public string text { get { return bytes == null ? "" : TextAsset.Utf8(bytes); } }

        public WWW(string url)
        {
            this.url = url;
            string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(url.Substring(7)) : url;
            if (path.StartsWith("//")) path = path.Substring(1);
            try { bytes = File.ReadAllBytes(path); }
            catch (Exception e) { error = e.Message; bytes = new byte[0]; Debug.LogError("WWW: " + e.Message); }
        }
    }

    /// <summary>Off Android there is no Java: constructing either type throws.</summary>
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { throw Off(className); }
        internal AndroidJavaObject() { }
        internal static Exception Off(string name) { return new Exception(name + ": Java calls are only available on Android"); }
        public FieldType GetStatic<FieldType>(string fieldName) { throw Off(fieldName); }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { throw Off(methodName); }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { throw Off(className); }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : System.Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : System.Attribute { }
}
