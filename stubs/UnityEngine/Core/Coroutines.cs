// Stand-in for the Unity engine's coroutines and yield instructions (UnityEngine).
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
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    // Waits in unscaled time; the wait starts when the coroutine first checks it.
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_until = -1f;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (m_until < 0f)
                {
                    m_until = Time.realtimeSinceStartup + waitTime;
                }
                if (Time.realtimeSinceStartup < m_until)
                {
                    return true;
                }
                m_until = -1f;
                return false;
            }
        }

        public override void Reset()
        {
            m_until = -1f;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait
        {
            Running,
            NextFrame,
            Seconds,
            EndOfFrame,
            Other
        }

        internal MonoBehaviour m_owner;
        internal IEnumerator m_root;
        internal string m_methodName;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;
        internal Wait m_wait;
        internal int m_frame;
        internal float m_until;
        internal List<Coroutine> m_waiters;

        internal Coroutine()
        {
        }
    }

    // The scheduler behind StartCoroutine: resumes coroutines after Update and at the end of the frame.
    internal static class Coroutines
    {
        static readonly List<Coroutine> s_active = new List<Coroutine>();

        internal static void LogInactive(MonoBehaviour owner)
        {
            Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.m_go.activeInHierarchy)
            {
                LogInactive(owner);
                return null;
            }
            Coroutine co = new Coroutine();
            co.m_owner = owner;
            co.m_root = routine;
            co.m_methodName = methodName;
            co.m_stack.Push(routine);
            owner.m_coroutines.Add(co);
            s_active.Add(co);
            Resume(co);
            return co;
        }

        internal static void Stop(Coroutine co)
        {
            Finish(co);
        }

        static void Finish(Coroutine co)
        {
            if (co.m_done)
            {
                return;
            }
            co.m_done = true;
            co.m_stack.Clear();
            co.m_owner.m_coroutines.Remove(co);
            if (co.m_waiters != null)
            {
                // A coroutine waiting on this one goes on at once.
                foreach (Coroutine w in co.m_waiters.ToArray())
                {
                    if (!w.m_done && w.m_wait == Coroutine.Wait.Other && OwnerAlive(w))
                    {
                        Resume(w);
                    }
                }
                co.m_waiters = null;
            }
        }

        static bool OwnerAlive(Coroutine co)
        {
            MonoBehaviour o = co.m_owner;
            return !o.m_destroyed && !o.m_destroying && o.m_go.activeInHierarchy;
        }

        // Runs the coroutine until its next yield and records what it waits for.
        static void Resume(Coroutine co)
        {
            co.m_wait = Coroutine.Wait.Running;
            while (!co.m_done)
            {
                IEnumerator top = co.m_stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.m_done)
                {
                    return;
                }
                if (!more)
                {
                    co.m_stack.Pop();
                    if (co.m_stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is WaitForSeconds ws)
                {
                    co.m_wait = Coroutine.Wait.Seconds;
                    co.m_until = Time.time + ws.m_seconds;
                    co.m_frame = Engine.CurrentFrameForWait(false);
                    return;
                }
                if (y is WaitForEndOfFrame)
                {
                    co.m_wait = Coroutine.Wait.EndOfFrame;
                    co.m_frame = Engine.CurrentFrameForWait(true);
                    return;
                }
                if (y is Coroutine other)
                {
                    if (other.m_done)
                    {
                        continue;
                    }
                    co.m_wait = Coroutine.Wait.Other;
                    if (other.m_waiters == null)
                    {
                        other.m_waiters = new List<Coroutine>();
                    }
                    other.m_waiters.Add(co);
                    return;
                }
                if (y is IEnumerator nested)
                {
                    co.m_stack.Push(nested);
                    continue;
                }
                // null and anything else: the next frame.
                co.m_wait = Coroutine.Wait.NextFrame;
                // An AsyncOperation or any other engine yield instruction also ends up here and
                // resumes on the next frame whether or not it has finished. Unity waits until the
                // operation completes.
                co.m_frame = Engine.CurrentFrameForWait(false);
                return;
            }
        }

        // Called after Update (endOfFrame false) and after LateUpdate (endOfFrame true).
        internal static void Tick(bool endOfFrame)
        {
            Coroutine[] snapshot = s_active.ToArray();
            int frame = Time.frameCount;
            foreach (Coroutine co in snapshot)
            {
                if (co.m_done)
                {
                    continue;
                }
                if (!OwnerAlive(co))
                {
                    Finish(co);
                    continue;
                }
                bool ready;
                switch (co.m_wait)
                {
                    case Coroutine.Wait.NextFrame:
                        ready = !endOfFrame && frame > co.m_frame;
                        break;
                    case Coroutine.Wait.Seconds:
                        ready = !endOfFrame && frame > co.m_frame && Time.time + Engine.TimeEpsilon >= co.m_until;
                        break;
                    case Coroutine.Wait.EndOfFrame:
                        ready = endOfFrame && frame >= co.m_frame;
                        break;
                    default:
                        ready = false;
                        break;
                }
                if (ready)
                {
                    Resume(co);
                }
            }
            s_active.RemoveAll(c => c.m_done);
        }

        internal static void StopAllOf(MonoBehaviour owner)
        {
            if (owner.m_coroutines.Count == 0)
            {
                return;
            }
            foreach (Coroutine c in owner.m_coroutines.ToArray())
            {
                Finish(c);
            }
        }

        internal static void Clear()
        {
            foreach (Coroutine c in s_active)
            {
                c.m_done = true;
                c.m_owner.m_coroutines.Clear();
            }
            s_active.Clear();
        }
    }
}
