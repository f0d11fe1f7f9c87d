// Stand-in for Unity's Coroutine and yield instructions, with the scheduler that resumes them (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait
        {
            None,
            NextFrame,
            ScaledSeconds,
            EndOfFrame,
            OtherCoroutine,
            Async
        }

        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal IEnumerator RootRoutine;
        internal bool finished;
        internal Wait wait;
        internal double waitUntil;
        internal int yieldFrame;
        internal Coroutine waitingFor;
        internal AsyncOperation waitingOp;

        internal Coroutine()
        {
        }
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var co = new Coroutine { owner = owner, methodName = methodName, RootRoutine = routine };
            co.stack.Push(routine);
            owner.coroutines.Add(co);
            running.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(Coroutine co)
        {
            if (co.finished)
            {
                return;
            }
            co.finished = true;
            co.stack.Clear();
            co.owner.coroutines.Remove(co);
        }

        internal static void StopAll(MonoBehaviour mb)
        {
            if (mb.coroutines.Count == 0)
            {
                return;
            }
            foreach (Coroutine co in mb.coroutines.ToArray())
            {
                Stop(co);
            }
        }

        // Runs the coroutine until its next yield and records what it waits for.
        static void Advance(Coroutine co)
        {
            co.wait = Coroutine.Wait.None;
            int guard = 0;
            while (!co.finished)
            {
                if (guard++ > 100000)
                {
                    Debug.LogError("Coroutine " + co.methodName + " yields nested routines without end; stopped");
                    Stop(co);
                    return;
                }
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    PlayerLoop.ReportException(e);
                    Stop(co);
                    return;
                }
                if (co.finished)
                {
                    return;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        Stop(co);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                co.yieldFrame = Time.frames;
                if (y == null)
                {
                    co.wait = Coroutine.Wait.NextFrame;
                    return;
                }
                if (y is WaitForSeconds w)
                {
                    co.wait = Coroutine.Wait.ScaledSeconds;
                    co.waitUntil = Time.timeD + w.m_Seconds;
                    return;
                }
                if (y is WaitForEndOfFrame)
                {
                    co.wait = Coroutine.Wait.EndOfFrame;
                    return;
                }
                if (y is Coroutine other)
                {
                    if (other.finished)
                    {
                        continue;
                    }
                    co.wait = Coroutine.Wait.OtherCoroutine;
                    co.waitingFor = other;
                    return;
                }
                if (y is AsyncOperation op)
                {
                    if (op.isDone)
                    {
                        continue;
                    }
                    co.wait = Coroutine.Wait.Async;
                    co.waitingOp = op;
                    return;
                }
                if (y is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.wait = Coroutine.Wait.NextFrame;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            switch (co.wait)
            {
                case Coroutine.Wait.NextFrame:
                    return Time.frames > co.yieldFrame;
                case Coroutine.Wait.ScaledSeconds:
                    return Time.frames > co.yieldFrame && Time.timeD >= co.waitUntil - 1e-9;
                case Coroutine.Wait.OtherCoroutine:
                    return co.waitingFor == null || co.waitingFor.finished;
                case Coroutine.Wait.Async:
                    return co.waitingOp == null || co.waitingOp.isDone;
                default:
                    return false;
            }
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            Coroutine[] snapshot = running.ToArray();
            foreach (Coroutine co in snapshot)
            {
                if (co.finished)
                {
                    continue;
                }
                if (co.owner.destroyed || !co.owner.owner.IsLive)
                {
                    Stop(co);
                    continue;
                }
                if (ready(co))
                {
                    Advance(co);
                }
            }
            running.RemoveAll(c => c.finished);
        }

        internal static void ResumeUpdate()
        {
            Resume(Ready);
        }

        internal static void ResumeEndOfFrame()
        {
            int frame = Time.frames;
            Resume(co => co.wait == Coroutine.Wait.EndOfFrame && co.yieldFrame <= frame);
        }
    }
}
