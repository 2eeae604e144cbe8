// Stand-in for Unity's coroutines and Invoke (not Unity's code): UnityEngine.YieldInstruction, WaitForSeconds (scaled
// time), CustomYieldInstruction, WaitUntil, WaitWhile and Coroutine, and the scheduler that resumes them once a frame
// after Update. A yielded IEnumerator or Coroutine is waited on; anything else waits one frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Waits while keepWaiting is true; checked once a frame.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal int wakeFrame;                 // earliest frame to resume in
        internal double wakeTime;               // earliest Time.time to resume at
        internal CustomYieldInstruction until;  // resume once it stops waiting
        internal Coroutine waitingOn;           // resume when that one ends

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }
    }

    static class Coroutines
    {
        sealed class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public double due;
            public float repeat;
        }

        static readonly List<Coroutine> running = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var co = new Coroutine(owner, routine) { methodName = methodName };
            running.Add(co);
            Advance(co);
            return co;
        }

        // Runs the routine to its next yield and records what it waits for.
        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Host.LogException(e); more = false; }
            if (co.done) return; // stopped from inside
            if (!more) { Finish(co); return; }

            object y = co.routine.Current;
            co.wakeFrame = Time.frameCount + (Host.inFrame ? 1 : 0);
            co.wakeTime = 0;
            co.until = null;
            co.waitingOn = null;
            if (y is WaitForSeconds w) co.wakeTime = Time.now + w.seconds;
            else if (y is CustomYieldInstruction c) co.until = c;
            else if (y is Coroutine inner) co.waitingOn = inner.done ? null : inner;
            else if (y is IEnumerator nested)
            {
                Coroutine child = Start(co.owner, nested, null);
                co.waitingOn = child.done ? null : child;
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            running.Remove(co);
            foreach (Coroutine waiter in running.ToArray())
                if (waiter.waitingOn == co && !waiter.done) { waiter.waitingOn = null; Advance(waiter); }
        }

        internal static void Stop(Predicate<Coroutine> which)
        {
            foreach (Coroutine co in running.ToArray())
                if (which(co)) { co.done = true; running.Remove(co); }
        }

        internal static void Forget(MonoBehaviour mb)
        {
            Stop(co => ReferenceEquals(co.owner, mb));
            invokes.RemoveAll(i => ReferenceEquals(i.target, mb));
        }

        internal static void Clear()
        {
            foreach (Coroutine co in running) co.done = true;
            running.Clear();
            invokes.Clear();
        }

        // Due Invokes in the order they were asked for, then the coroutines whose wait is over.
        internal static void Tick()
        {
            foreach (Invocation inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv) || Time.now + 1e-6 < inv.due) continue;
                if (inv.repeat > 0f) inv.due += inv.repeat; else invokes.Remove(inv);
                if (!inv.target.destroyed) Host.Send(inv.target, inv.method);
            }
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done || co.waitingOn != null || Time.frameCount < co.wakeFrame || Time.now + 1e-6 < co.wakeTime) continue;
                if (co.until != null)
                {
                    bool wait;
                    try { wait = co.until.keepWaiting; }
                    catch (Exception e) { Host.LogException(e); co.done = true; running.Remove(co); continue; }
                    if (wait) continue;
                }
                Advance(co);
            }
        }

        internal static void Invoke(MonoBehaviour target, string method, float delay, float repeat)
        {
            if (Host.FindMessage(target.GetType(), method, 0) == null)
            {
                Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            invokes.Add(new Invocation { target = target, method = method, due = Time.now + delay, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method) =>
            invokes.RemoveAll(i => ReferenceEquals(i.target, target) && (method == null || i.method == method));

        internal static bool IsInvoking(MonoBehaviour target, string method) =>
            invokes.Exists(i => ReferenceEquals(i.target, target) && (method == null || i.method == method));
    }
}
