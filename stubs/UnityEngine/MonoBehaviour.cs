// Stand-in for UnityEngine.MonoBehaviour and coroutines: Awake/Start/Update/FixedUpdate found by name,
// StartCoroutine with yield null, WaitForSeconds (scaled game time), WaitForEndOfFrame, WaitForFixedUpdate,
// nested IEnumerator, Coroutine and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal Action update, fixedUpdate;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("StartCoroutine: routine is null");
            if (!gameObject.activeInHierarchy || gameObject.isAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            Player.coroutines.Add(co);
            co.Step(Coroutine.Phase.Start);
            return co;
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Player.coroutines) if (c.owner == this) c.done = true;
        }

        internal void Awaken()
        {
            if (awoken) return;
            awoken = true;
            update = Hook("Update");
            fixedUpdate = Hook("FixedUpdate");
            Player.Guard(Hook("Awake"));
        }
        internal void StartOnce()
        {
            if (started) return;
            started = true;
            Player.Guard(Hook("Start"));
        }

        static readonly Dictionary<(Type, string), MethodInfo> hooks = new Dictionary<(Type, string), MethodInfo>();
        Action Hook(string method)
        {
            Type type = GetType();
            if (!hooks.TryGetValue((type, method), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                // A Start or other hook that returns IEnumerator is dropped here and never run,
                // while Unity runs an IEnumerator Start as a coroutine.
                if (m != null && m.ReturnType != typeof(void)) m = null;
                hooks[(type, method)] = m;
            }
            return m == null ? null : (Action)Delegate.CreateDelegate(typeof(Action), this, m);
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>A running coroutine: a stack of enumerators and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Phase { Start, Fixed, Update, EndOfFrame }
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        Phase wake = Phase.Update;
        float until = float.NegativeInfinity;
        int notBeforeFrame;
        Func<bool> waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

        /// <summary>Resumes the coroutine if it waits for this phase and its wait is over.</summary>
        internal void Step(Phase phase)
        {
            if (done) return;
            if (owner == null) { done = true; return; }
            if (phase != Phase.Start)
            {
                if (phase != wake || Time.frameCount < notBeforeFrame || Time.time < until - 1e-4f) return;
                if (waitFor != null && !waitFor()) return;
            }
            waitFor = null; until = float.NegativeInfinity;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogError(e); done = true; return; }
                if (done) return;  // stopped from inside
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { done = true; return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                Wait(y, phase);
                return;
            }
        }

        void Wait(object y, Phase phase)
        {
            int frame = Time.frameCount;
            switch (y)
            {
                case WaitForSeconds w: wake = Phase.Update; until = Time.time + w.seconds; notBeforeFrame = frame + 1; break;
                case WaitForEndOfFrame _: wake = Phase.EndOfFrame; notBeforeFrame = Player.inFrame && phase != Phase.EndOfFrame ? frame : frame + 1; break;
                case WaitForFixedUpdate _: wake = Phase.Fixed; notBeforeFrame = frame + 1; break;
                case Coroutine c: wake = Phase.Update; notBeforeFrame = frame + 1; waitFor = () => c.done; break;
                case AsyncOperation op: wake = Phase.Update; notBeforeFrame = frame + 1; waitFor = () => op.isDone; break;
                default: wake = Phase.Update; notBeforeFrame = frame + 1; break;  // null and anything else: next frame
            }
        }
    }

    /// <summary>An asynchronous load; see SceneManager.LoadSceneAsync.</summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool allowSceneActivation = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}
