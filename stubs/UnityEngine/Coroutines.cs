// Stand-in for Unity's UnityEngine coroutine types (YieldInstruction, Coroutine, WaitForSeconds, WaitForEndOfFrame) and the Invoke scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// A running routine. null or any other yielded value waits for the next frame's coroutine step;
    /// WaitForSeconds waits game time; WaitForEndOfFrame waits for this frame's end (the next frame's
    /// when yielded at the end of a frame); a Coroutine waits until that one has finished.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        enum Wait { Frame, Seconds, EndOfFrame, Nested }

        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool done;
        Wait wait;
        int frame;
        double until;
        List<Coroutine> waiters;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool IsDue(bool endOfFrame)
        {
            if (done || frame > Engine.frameCount) return false;
            if (endOfFrame) return wait == Wait.EndOfFrame;
            return wait == Wait.Frame || (wait == Wait.Seconds && Engine.time + 1e-6 >= until);
        }

        internal void Step()
        {
            while (!done)
            {
                object current;
                try
                {
                    if (!routine.MoveNext())
                    {
                        Finish();
                        return;
                    }
                    current = routine.Current;
                }
                catch (Exception e)
                {
                    // As in Unity, an exception ends the routine. Here it is also added to
                    // Engine.Exceptions and logged as a single line with no stack trace.
                    Engine.ReportException(e);
                    Finish();
                    return;
                }
                if (done) return;
                Coroutine nested = current as Coroutine;
                if (nested != null && nested.done) continue;
                if (nested != null)
                {
                    wait = Wait.Nested;
                    if (nested.waiters == null) nested.waiters = new List<Coroutine>();
                    nested.waiters.Add(this);
                }
                else if (current is WaitForSeconds)
                {
                    wait = Wait.Seconds;
                    // Game time advances a fixed 1/30 s per Engine.Frame, not real frame time as
                    // in Unity, so the wait rounds up to whole frames: WaitForSeconds(0.1f)
                    // yielded at time t falls short at t+1/30 and t+2/30, then resumes on the
                    // third frame through IsDue's 1e-6 tolerance.
                    until = Engine.time + ((WaitForSeconds)current).seconds;
                    frame = Engine.frameCount + 1;
                }
                else if (current is WaitForEndOfFrame)
                {
                    wait = Wait.EndOfFrame;
                    frame = Engine.phase != Engine.Phase.Idle && Engine.phase < Engine.Phase.EndOfFrame ? Engine.frameCount : Engine.frameCount + 1;
                }
                else
                {
                    wait = Wait.Frame;
                    frame = Engine.frameCount + 1;
                }
                return;
            }
        }

        void Finish()
        {
            done = true;
            owner.routines.Remove(this);
            if (waiters == null) return;
            foreach (Coroutine c in waiters.ToArray())
                if (!c.done) c.Step();
        }
    }

    internal sealed class InvokeEntry
    {
        internal readonly MonoBehaviour owner;
        internal readonly string method;
        internal readonly float rate;
        internal double at;
        internal bool cancelled;

        internal InvokeEntry(MonoBehaviour owner, string method, double at, float rate)
        {
            this.owner = owner;
            this.method = method;
            this.at = at;
            this.rate = rate;
        }

        /// <summary>A single invoke is removed before its call, a repeating one rescheduled, so a CancelInvoke inside the call holds.</summary>
        internal void Run()
        {
            if (rate < 0f) cancelled = true;
            else at += rate;
            System.Reflection.MethodInfo m = Messages.Find(owner.GetType(), method, false, null);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
                cancelled = true;
                return;
            }
            Messages.Call(owner, m, null);
        }
    }
}
