// Stand-in for the Unity engine API (UnityEngine): plain behaviour that lets the game's scripts run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    /// Waits that many seconds of scaled time; a reused instance waits its full time at every yield.
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    /// Waits that many seconds of unscaled time; a reused instance waits its full time at every yield.
    public class WaitForSecondsRealtime : YieldInstruction
    {
        /// <summary>
        /// Unity's WaitForSecondsRealtime derives from CustomYieldInstruction and has a settable
        /// waitTime; this one is a plain YieldInstruction that the scheduler times.
        /// </summary>
        internal readonly float m_Seconds;
        public WaitForSecondsRealtime(float time) { m_Seconds = time; }
    }

    /// Resumes after the next physics step (none while timeScale is 0).
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// Resumes at the end of the frame.
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// A yield that keeps the coroutine waiting while keepWaiting is true (checked once per frame).
    public abstract class CustomYieldInstruction
    {
        /// <summary>
        /// Unity's CustomYieldInstruction also implements IEnumerator, so it can be iterated; this
        /// one cannot.
        /// </summary>
        public abstract bool keepWaiting { get; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }

    /// A running coroutine.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal bool m_Done;
        internal Scheduler.Wait m_Wait;
        internal double m_Until;
        internal int m_Frame;
        internal int m_Phase;
        internal CustomYieldInstruction m_Custom;

        internal Coroutine() { }
    }

    /// Runs coroutines at the points of the host's frame (see Host.Step).
    internal static class Scheduler
    {
        internal enum Wait { NextFrame, Seconds, SecondsRealtime, FixedUpdate, EndOfFrame, Custom }

        internal const int PhaseFixed = 2, PhaseUpdate = 3, PhaseEndOfFrame = 5;

        static readonly List<Coroutine> s_All = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (owner.m_Destroyed || !owner.gameObject.activeInHierarchy)
            {
                Host.Print("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
            s_All.Add(co);
            Advance(co);
            return co;
        }

        /// Stops the owner's coroutines started by that name, or all of them if name is null.
        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in s_All)
                if (ReferenceEquals(co.m_Owner, owner) && (methodName == null || co.m_MethodName == methodName))
                    co.m_Done = true;
        }

        internal static void Clear() { s_All.Clear(); }

        internal static void Resume(int phase)
        {
            s_All.RemoveAll(c => c.m_Done);
            foreach (Coroutine co in s_All.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner.m_Destroyed || !co.m_Owner.gameObject.activeInHierarchy) { co.m_Done = true; continue; }
                if (Ready(co, phase)) Advance(co);
            }
        }

        static bool Ready(Coroutine co, int phase)
        {
            int frame = Host.Frame;
            bool earlierFrame = co.m_Frame < frame;
            bool before = earlierFrame || co.m_Phase < phase;
            switch (co.m_Wait)
            {
                case Wait.FixedUpdate: return phase == PhaseFixed && before;
                case Wait.EndOfFrame: return phase == PhaseEndOfFrame && before;
            }
            if (phase != PhaseUpdate || !earlierFrame) return false;
            switch (co.m_Wait)
            {
                case Wait.Seconds: return Time.s_Time + 1e-6 >= co.m_Until;
                case Wait.SecondsRealtime: return Time.s_RealTime + 1e-6 >= co.m_Until;
                case Wait.Custom:
                    try { return !co.m_Custom.keepWaiting; }
                    catch (Exception e)
                    {
                        Host.ReportException(e, co.m_Owner.GetType().Name + " coroutine");
                        co.m_Done = true;
                        return false;
                    }
                default: return true;
            }
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.m_Routine.MoveNext(); }
            catch (Exception e)
            {
                Host.ReportException(e, co.m_Owner.GetType().Name + " coroutine");
                more = false;
            }
            if (co.m_Done) return;
            if (!more) { co.m_Done = true; return; }
            object y = co.m_Routine.Current;
            co.m_Frame = Host.Frame;
            co.m_Phase = Host.Phase;
            co.m_Custom = null;
            // A yielded Coroutine, or any other object not matched here, falls to the last branch
            // and resumes next frame; Unity waits for a yielded Coroutine to finish.
            if (y is WaitForSeconds)
            {
                co.m_Wait = Wait.Seconds;
                co.m_Until = Time.s_Time + ((WaitForSeconds)y).m_Seconds;
            }
            else if (y is WaitForSecondsRealtime)
            {
                co.m_Wait = Wait.SecondsRealtime;
                co.m_Until = Time.s_RealTime + ((WaitForSecondsRealtime)y).m_Seconds;
            }
            else if (y is WaitForFixedUpdate) co.m_Wait = Wait.FixedUpdate;
            else if (y is WaitForEndOfFrame) co.m_Wait = Wait.EndOfFrame;
            else if (y is CustomYieldInstruction)
            {
                co.m_Wait = Wait.Custom;
                co.m_Custom = (CustomYieldInstruction)y;
            }
            else co.m_Wait = Wait.NextFrame;
        }
    }
}
