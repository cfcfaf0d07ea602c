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

    /// <summary>Keys come from Player.Press: a pressed key is down during the next frame.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        /// <summary>The text typed this frame (Player.Type).</summary>
        public static string inputString { get; private set; } = "";
        internal static string typed = "";

        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
            inputString = typed;
            typed = "";
        }
        internal static void EndFrame() { }
        internal static void Clear() { pressed.Clear(); down.Clear(); typed = inputString = ""; }
    }
}
