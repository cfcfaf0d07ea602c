// The driver that plays the Unity player's part (a stand-in only; not a Unity API), and UnityEngine.Time.
// A frame: advance the clock, Start for new scripts, FixedUpdate, OnFrame, Update, coroutines,
// end-of-frame coroutines, deferred Destroy; keys pressed with Press are down during that frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Player
    {
        /// <summary>The fixed frame step in game seconds.</summary>
        public static float step = 1f / 30f;
        /// <summary>Raised once per frame with the scaled deltaTime, before the MonoBehaviour Updates.</summary>
        public static event Action<float> OnFrame;
        /// <summary>Set by Application.Quit; Run stops when it is set.</summary>
        public static bool quit;

        internal static readonly List<GameObject> live = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static bool inFrame;

        /// <summary>The key is down during the next frame.</summary>
        public static void Press(KeyCode key) { Input.pressed.Add(key); }

        /// <summary>The text is typed during the next frame (Input.inputString).</summary>
        public static void Type(string text) { Input.typed += text; }

        /// <summary>Runs frames until the given game seconds (unscaled) have passed, or the game quits.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / step - 1e-4);
            for (int i = 0; i < frames && !quit; i++) Frame();
        }

        /// <summary>One frame.</summary>
        public static void Frame()
        {
            if (inFrame) throw new InvalidOperationException("Player.Frame called from inside a frame");
            inFrame = true;
            try
            {
                Time.Advance(step);
                Input.BeginFrame();
                SceneManagement.SceneManager.Tick();
                MonoBehaviour[] mbs = behaviours.ToArray();
                foreach (MonoBehaviour mb in mbs) if (Runs(mb)) mb.StartOnce();
                foreach (MonoBehaviour mb in mbs) if (Runs(mb) && mb.started) Guard(mb.fixedUpdate);
                StepCoroutines(Coroutine.Phase.Fixed);
                if (OnFrame != null)
                    foreach (Action<float> h in OnFrame.GetInvocationList()) Guard(() => h(Time.deltaTime));
                foreach (MonoBehaviour mb in mbs) if (Runs(mb) && mb.started) Guard(mb.update);
                StepCoroutines(Coroutine.Phase.Update);
                StepCoroutines(Coroutine.Phase.EndOfFrame);
                foreach (Object o in Take(pendingDestroy)) Object.DestroyNow(o);
            }
            finally
            {
                Input.EndFrame();
                inFrame = false;
            }
        }

        /// <summary>Destroys every object, clears the handlers, keys and clock (for tests).</summary>
        public static void Reset()
        {
            foreach (GameObject go in live.ToArray()) Object.DestroyNow(go);
            live.Clear(); behaviours.Clear(); coroutines.Clear(); pendingDestroy.Clear();
            OnFrame = null;
            quit = false;
            inFrame = false;
            Input.Clear();
            Time.Reset();
            Resources.UnloadAll();
            SceneManagement.SceneManager.Reset();
            EventSystems.EventSystem.current = null;
        }

        static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

        static List<T> Take<T>(List<T> list) { var copy = new List<T>(list); list.Clear(); return copy; }

        static void StepCoroutines(Coroutine.Phase phase)
        {
            foreach (Coroutine c in coroutines.ToArray()) c.Step(phase);
            coroutines.RemoveAll(c => c.done);
        }

        /// <summary>Runs a script callback; an exception is logged and the frame goes on.</summary>
        internal static void Guard(Action a)
        {
            if (a == null) return;
            try { a(); }
            catch (Exception e) { Debug.LogError(e); }
        }
    }

    /// <summary>The simulated clock: game time advances by Player.step each frame, scaled by timeScale.</summary>
    public static class Time
    {
        static double timeD, unscaledD;  // accumulated in double so that waits end on the expected frame
        public static float time { get { return (float)timeD; } }
        public static float deltaTime { get; private set; }
        public static float timeScale = 1f;
        /// <summary>Unscaled game time (not the machine's clock).</summary>
        public static float realtimeSinceStartup { get { return (float)unscaledD; } }
        internal static int frameCount;

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledD += step;
            deltaTime = step * timeScale; timeD += deltaTime;
        }
        internal static void Reset() { timeD = unscaledD = 0; deltaTime = 0; timeScale = 1; frameCount = 0; }
    }
}
