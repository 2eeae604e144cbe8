// Stand-in for Unity's coroutines and Invoke (not Unity's code): UnityEngine.WaitForSeconds (scaled time), WaitUntil and
// Coroutine, and the scheduler that resumes them once a frame after Update. A yielded IEnumerator or Coroutine is waited
// on; anything else waits one frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Waits until the predicate is true; checked once a frame.
    public sealed class WaitUntil
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        internal bool keepWaiting => !predicate();
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        internal int wakeFrame;                 // earliest frame to resume in
        internal double wakeTime;               // earliest scaled time (Time.now) to resume at
        internal WaitUntil until;               // resume once it stops waiting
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
        }

        static readonly List<Coroutine> running = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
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
            else if (y is WaitUntil c) co.until = c;
            else if (y is Coroutine inner) co.waitingOn = inner.done ? null : inner;
            else if (y is IEnumerator nested)
            {
                Coroutine child = Start(co.owner, nested);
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
                invokes.Remove(inv);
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

        internal static void Invoke(MonoBehaviour target, string method, float delay)
        {
            if (Host.FindMessage(target.GetType(), method, 0) == null)
            {
                Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            invokes.Add(new Invocation { target = target, method = method, due = Time.now + delay });
        }
    }
}
