// Stand-in for the Unity engine: coroutines (Coroutine, WaitForSeconds, nested routines, waiting on WWW and AsyncOperation).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed partial class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal readonly string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Waiting;          // what the top routine yielded
        internal float m_WakeTime;          // for WaitForSeconds
        internal int m_LastFrame = -1;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_Owner = owner; m_Routine = routine; m_MethodName = methodName;
            m_Stack.Push(routine);
        }
    }

    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed partial class WaitForEndOfFrame : YieldInstruction { }
    public sealed partial class WaitForFixedUpdate : YieldInstruction { }

    internal static class Coroutines
    {
        static readonly List<Coroutine> s_All = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (owner == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + (ReferenceEquals(owner, null) ? "" : owner.name) + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine, methodName);
            owner.m_Coroutines.Add(co);
            s_All.Add(co);
            co.m_LastFrame = Time.frameCount;
            Advance(co);
            return co;
        }

        // Runs the routine until it yields something to wait for (or ends).
        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                var top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    // The routine that threw ends; a routine that yielded it goes on, as it would
                    // after a failed nested coroutine.
                    Debug.LogException(e);
                    if (co.m_Done) return;
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                if (co.m_Done) return; // stopped from inside
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) { Finish(co); return; }
                    continue; // the outer routine goes on at once
                }
                var y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_Waiting = y;
                if (y is WaitForSeconds w) co.m_WakeTime = Time.time + w.m_Seconds;
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            co.m_Waiting = null;
            co.m_Owner.m_Coroutines.Remove(co);
        }

        static bool Ready(Coroutine co)
        {
            switch (co.m_Waiting)
            {
                case null: return true;
                case WaitForSeconds _: return Time.time >= co.m_WakeTime;
                case Coroutine c: return c.m_Done;
                case WWW w: return w.isDone;
                case AsyncOperation a: return a.isDone;
                // WaitForFixedUpdate also ends up here, so it resumes in the next frame's pass
                // after Update; Unity resumes it after the physics step.
                default: return true; // numbers and anything else: the next frame
            }
        }

        // One pass per frame, after Update.
        internal static void Tick(bool endOfFrame)
        {
            foreach (var co in s_All.ToArray())
            {
                if (co.m_Done) continue;
                bool eof = co.m_Waiting is WaitForEndOfFrame;
                if (endOfFrame != eof) continue;
                if (!eof && co.m_LastFrame >= Time.frameCount) continue;
                if (!Ready(co)) continue;
                co.m_LastFrame = Time.frameCount;
                Advance(co);
            }
            s_All.RemoveAll(c => c.m_Done);
        }

        internal static bool AnyWaitingOnNetwork()
        {
            return s_All.Any(c => !c.m_Done && (c.m_Waiting is WWW w && !w.isDone));
        }

        internal static bool AnyUnwinding()
        {
            return s_All.Any(c => !c.m_Done && c.m_Waiting is Coroutine w && w.m_Done);
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in owner.m_Coroutines.ToArray())
                if (co.m_Routine == routine) Finish(co);
        }

        internal static void Stop(MonoBehaviour owner, Coroutine c)
        {
            if (c != null && c.m_Owner == owner && !c.m_Done) Finish(c);
        }

        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (var co in owner.m_Coroutines.ToArray())
                if (co.m_MethodName == methodName) Finish(co);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var co in owner.m_Coroutines.ToArray()) Finish(co);
        }

        internal static void Clear() { s_All.Clear(); }
    }
}
