// Stand-in for the Unity engine's MonoBehaviour: coroutines (null, WaitForSeconds in scaled
// time, WaitForSecondsRealtime, WaitForEndOfFrame, nested IEnumerator or Coroutine,
// CustomYieldInstruction such as WWW), Invoke and InvokeRepeating; and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Coroutines move only when RunCoroutines is called. Each call is a pass with endOfFrame
    /// either false or true, and every Coroutine keeps a stack of nested enumerators that Advance
    /// steps until one of them yields a wait. Invoke and InvokeRepeating only queue entries, which
    /// RunInvokes fires once their time comes. All waits read Time, which moves only through
    /// Time.Advance.
    /// </summary>
    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly IEnumerator routine;
        internal string methodName;
        internal bool done, endOfFrame;
        internal float wakeTime = -1;
        internal Func<bool> waiting;
        internal Coroutine(IEnumerator routine) { this.routine = routine; stack.Push(routine); }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        readonly List<Coroutine> coroutines = new List<Coroutine>();
        readonly List<Invocation> invokes = new List<Invocation>();
        class Invocation { public string name; public float time, rate; }

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Engine.Methods(GetType(), methodName).FirstOrDefault();
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            var co = StartCoroutine(e);
            if (co != null) co.methodName = methodName;
            return co;
        }
        public void StopCoroutine(string methodName) { foreach (var c in coroutines.Where(c => c.methodName == methodName).ToArray()) Stop(c); }
        public void StopCoroutine(IEnumerator routine) { foreach (var c in coroutines.Where(c => c.routine == routine).ToArray()) Stop(c); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) Stop(routine); }
        public void StopAllCoroutines() { StopAllCoroutinesInternal(); }
        internal void StopAllCoroutinesInternal() { foreach (var c in coroutines.ToArray()) Stop(c); }
        void Stop(Coroutine c) { c.done = true; coroutines.Remove(c); }

        internal void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.endOfFrame != endOfFrame) continue;
                if (co.wakeTime >= 0 && Time.time < co.wakeTime) continue;
                if (co.waiting != null && co.waiting()) continue;
                Advance(co);
            }
        }

        void Advance(Coroutine co)
        {
            co.wakeTime = -1; co.waiting = null; co.endOfFrame = false;
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Engine.LogException(ex); Stop(co); return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Stop(co); return; }
                    continue;
                }
                object y = top.Current;
                if (y is WaitForSeconds w) { co.wakeTime = Time.time + w.seconds; if (w.seconds <= 0) co.wakeTime = Time.time + 1e-6f; return; }
                if (y is WaitForEndOfFrame) { co.endOfFrame = true; return; }
                if (y is Coroutine inner) { co.waiting = () => !inner.done; return; }
                if (y is CustomYieldInstruction cy) { if (cy.keepWaiting) { co.waiting = () => cy.keepWaiting; return; } continue; }
                if (y is IEnumerator e) { co.stack.Push(e); continue; }
                return;
            }
        }

        public void Invoke(string methodName, float time) { invokes.Add(new Invocation { name = methodName, time = Time.time + time, rate = -1 }); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { invokes.Add(new Invocation { name = methodName, time = Time.time + time, rate = repeatRate }); }
        public bool IsInvoking() { return invokes.Count > 0; }
        public bool IsInvoking(string methodName) { return invokes.Any(i => i.name == methodName); }

        internal void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (Time.time < inv.time || !invokes.Contains(inv)) continue;
                if (inv.rate > 0) inv.time += inv.rate; else invokes.Remove(inv);
                if (inv.rate > 0 && !isActiveAndEnabled) continue;
                if (!Engine.Call(this, inv.name)) Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + inv.name + " couldn't be called.");
            }
        }
    }

    public static class Time
    {
        static float scale = 1;
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        /// <summary>
        /// Here realtimeSinceStartup grows only by the frame lengths passed to Advance, unlike
        /// Unity, where it follows the wall clock. So WaitForSecondsRealtime counts simulated frame
        /// time that timeScale does not slow.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale { get { return scale; } set { scale = Math.Max(0, value); } }

        internal static void Advance(float frame)
        {
            deltaTime = frame * scale;
            time += deltaTime;
            realtimeSinceStartup += frame;
        }
        internal static void Reset()
        {
            scale = 1; deltaTime = time = 0;
        }
    }
}
