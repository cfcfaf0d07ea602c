// Stand-in for UnityEngine.KeyCode (the keys the game and its remote use, with Unity's numbers) and Input.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Return = 13, Escape = 27,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Menu = 319,
        JoystickButton1 = 331,
    }

    /// <summary>Keys come from Player.Press: a pressed key is down (and held) during the next frame and up in the one after.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKey(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool anyKeyDown { get { return down.Count > 0; } }
        /// <summary>The text typed this frame (Player.Type).</summary>
        public static string inputString { get; private set; } = "";
        internal static string typed = "";

        internal static void BeginFrame()
        {
            up.Clear();
            up.UnionWith(down);
            down.Clear();
            down.UnionWith(pressed);
            up.ExceptWith(down);
            pressed.Clear();
            inputString = typed;
            typed = "";
        }
        internal static void EndFrame() { }
        internal static void Clear() { pressed.Clear(); down.Clear(); up.Clear(); typed = inputString = ""; }
    }
}
