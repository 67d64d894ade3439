// Stand-in helper (not in Unity): pending Invokes and running coroutines, stepped by the frame loop. Not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class InvokeEntry
    {
        internal MonoBehaviour Target;
        internal string Name;
        internal Func<MonoBehaviour, object> Call;
        internal float Time;
        internal float Repeat;
        internal bool Repeating;
        internal bool Cancelled;
        internal long Order;
    }

    internal static class Scheduler
    {
        // Tolerance for comparing simulated float time against due times.
        internal const float TimeEpsilon = 1e-4f;

        private static List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        private static long s_invokeOrder;
        private static List<Coroutine> s_frameWaiters = new List<Coroutine>();
        private static List<Coroutine> s_endOfFrameWaiters = new List<Coroutine>();
        private static List<Coroutine> s_fixedWaiters = new List<Coroutine>();

        internal static void Clear()
        {
            s_invokes = new List<InvokeEntry>();
            s_frameWaiters = new List<Coroutine>();
            s_endOfFrameWaiters = new List<Coroutine>();
            s_fixedWaiters = new List<Coroutine>();
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour target, string methodName, float time, float repeatRate, bool repeating)
        {
            Func<MonoBehaviour, object> call = methodName == null ? null : target.Info.GetParameterless(methodName);
            if (call == null)
            {
                Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            InvokeEntry entry = new InvokeEntry();
            entry.Target = target;
            entry.Name = methodName;
            entry.Call = call;
            entry.Time = UnityEngine.Time.time + Math.Max(time, 0f);
            entry.Repeat = repeatRate;
            entry.Repeating = repeating;
            entry.Order = ++s_invokeOrder;
            s_invokes.Add(entry);
            if (target.m_invokes == null)
            {
                target.m_invokes = new List<InvokeEntry>();
            }
            target.m_invokes.Add(entry);
        }

        internal static void CancelInvoke(MonoBehaviour target, string methodName)
        {
            List<InvokeEntry> list = target.m_invokes;
            if (list == null)
            {
                return;
            }
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (methodName == null || list[i].Name == methodName)
                {
                    list[i].Cancelled = true;
                    list.RemoveAt(i);
                }
            }
        }

        internal static bool IsInvoking(MonoBehaviour target, string methodName)
        {
            List<InvokeEntry> list = target.m_invokes;
            if (list == null)
            {
                return false;
            }
            for (int i = 0; i < list.Count; i++)
            {
                if (!list[i].Cancelled && list[i].Name == methodName)
                {
                    return true;
                }
            }
            return false;
        }

        internal static void RunDueInvokes()
        {
            float now = UnityEngine.Time.time;
            List<InvokeEntry> due = null;
            for (int i = 0; i < s_invokes.Count; i++)
            {
                InvokeEntry entry = s_invokes[i];
                if (!entry.Cancelled && entry.Time <= now + TimeEpsilon)
                {
                    if (due == null)
                    {
                        due = new List<InvokeEntry>();
                    }
                    due.Add(entry);
                }
            }
            if (due != null)
            {
                due.Sort(CompareDue);
                foreach (InvokeEntry entry in due)
                {
                    if (entry.Cancelled)
                    {
                        continue;
                    }
                    if (entry.Target.IsDead)
                    {
                        entry.Cancelled = true;
                        continue;
                    }
                    if (entry.Repeating)
                    {
                        entry.Time = entry.Repeat > 0f ? entry.Time + entry.Repeat : now;
                    }
                    else
                    {
                        entry.Cancelled = true;
                        if (entry.Target.m_invokes != null)
                        {
                            entry.Target.m_invokes.Remove(entry);
                        }
                    }
                    try
                    {
                        entry.Call(entry.Target);
                    }
                    catch (Exception exception)
                    {
                        Debug.LogException(exception);
                    }
                }
            }
            s_invokes.RemoveAll(IsFinished);
        }

        private static int CompareDue(InvokeEntry a, InvokeEntry b)
        {
            int byTime = a.Time.CompareTo(b.Time);
            return byTime != 0 ? byTime : a.Order.CompareTo(b.Order);
        }

        private static bool IsFinished(InvokeEntry entry)
        {
            if (!entry.Cancelled && entry.Target.IsDead)
            {
                entry.Cancelled = true;
            }
            return entry.Cancelled;
        }

        internal static void CancelAll(MonoBehaviour target)
        {
            CancelInvoke(target, null);
        }

        // ---- Coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (!CanStart(owner))
            {
                return null;
            }
            return Begin(owner, routine, methodName);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, string methodName)
        {
            if (!CanStart(owner))
            {
                return null;
            }
            MethodInfo method = owner.Info.FindMethod(methodName, 0);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine;
            try
            {
                routine = (IEnumerator)method.Invoke(owner, null);
            }
            catch (TargetInvocationException exception)
            {
                Debug.LogException(exception);
                return null;
            }
            if (routine == null)
            {
                return null;
            }
            return Begin(owner, routine, methodName);
        }

        // A coroutine needs a live owner on an active object; otherwise Unity's error.
        private static bool CanStart(MonoBehaviour owner)
        {
            GameObject gameObject = owner.m_gameObject;
            if (owner.IsDead || gameObject is null || !gameObject.activeInHierarchy)
            {
                string objectName = gameObject is null ? "" : gameObject.m_name;
                Debug.LogError("Coroutine couldn't be started because the the game object '" + objectName + "' is inactive!");
                return false;
            }
            return true;
        }

        private static Coroutine Begin(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine coroutine = new Coroutine();
            coroutine.m_owner = owner;
            coroutine.m_routine = routine;
            coroutine.m_methodName = methodName;
            if (owner.m_coroutines == null)
            {
                owner.m_coroutines = new List<Coroutine>();
            }
            owner.m_coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        private static void Step(Coroutine coroutine)
        {
            coroutine.m_wait = Coroutine.WaitNone;
            object current;
            try
            {
                if (!coroutine.m_routine.MoveNext())
                {
                    Finish(coroutine);
                    return;
                }
                current = coroutine.m_routine.Current;
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
                Finish(coroutine);
                return;
            }
            if (coroutine.m_done)
            {
                return;
            }
            Wait(coroutine, current);
        }

        private static void Wait(Coroutine coroutine, object instruction)
        {
            if (instruction is WaitForSeconds seconds)
            {
                WaitFrames(coroutine, UnityEngine.Time.time + seconds.m_seconds);
            }
            else if (instruction is WaitForEndOfFrame)
            {
                coroutine.m_wait = Coroutine.WaitEndOfFrame;
                s_endOfFrameWaiters.Add(coroutine);
            }
            else if (instruction is WaitForFixedUpdate)
            {
                coroutine.m_wait = Coroutine.WaitFixed;
                s_fixedWaiters.Add(coroutine);
            }
            else if (instruction is Coroutine other)
            {
                WaitFor(coroutine, other);
            }
            else if (instruction is IEnumerator nested)
            {
                WaitFor(coroutine, Begin(coroutine.m_owner, nested, null));
            }
            else
            {
                // Any other yielded value resumes on the next frame here, whereas Unity holds
                // some, such as an AsyncOperation, until they finish.
                WaitFrames(coroutine, float.NegativeInfinity);
            }
        }

        private static void WaitFrames(Coroutine coroutine, float resumeTime)
        {
            coroutine.m_wait = Coroutine.WaitFrame;
            coroutine.m_resumeFrame = UnityEngine.Time.frameCount + 1;
            coroutine.m_resumeTime = resumeTime;
            s_frameWaiters.Add(coroutine);
        }

        private static void WaitFor(Coroutine coroutine, Coroutine other)
        {
            if (other.m_done)
            {
                WaitFrames(coroutine, float.NegativeInfinity);
                return;
            }
            coroutine.m_wait = Coroutine.WaitCoroutine;
            if (other.m_waiters == null)
            {
                other.m_waiters = new List<Coroutine>();
            }
            other.m_waiters.Add(coroutine);
        }

        private static void Finish(Coroutine coroutine)
        {
            coroutine.m_done = true;
            if (coroutine.m_owner.m_coroutines != null)
            {
                coroutine.m_owner.m_coroutines.Remove(coroutine);
            }
            List<Coroutine> waiters = coroutine.m_waiters;
            coroutine.m_waiters = null;
            if (waiters != null)
            {
                foreach (Coroutine waiter in waiters)
                {
                    if (!waiter.m_done && !waiter.m_owner.IsDead && waiter.m_wait == Coroutine.WaitCoroutine)
                    {
                        Step(waiter);
                    }
                }
            }
        }

        private static void Stop(Coroutine coroutine)
        {
            coroutine.m_done = true;
            coroutine.m_waiters = null;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            List<Coroutine> list = owner.m_coroutines;
            if (list == null)
            {
                return;
            }
            for (int i = list.Count - 1; i >= 0; i--)
            {
                Coroutine coroutine = list[i];
                if (coroutine.m_methodName == methodName)
                {
                    Stop(coroutine);
                    list.RemoveAt(i);
                }
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            List<Coroutine> list = owner.m_coroutines;
            if (list == null || list.Count == 0)
            {
                return;
            }
            owner.m_coroutines = null;
            foreach (Coroutine coroutine in list)
            {
                Stop(coroutine);
            }
        }

        // Step 7: coroutines waiting on null (a frame) or on WaitForSeconds that elapsed.
        internal static void RunFrameWaiters()
        {
            int frame = UnityEngine.Time.frameCount;
            float now = UnityEngine.Time.time + TimeEpsilon;
            List<Coroutine> waiting = s_frameWaiters;
            List<Coroutine> due = new List<Coroutine>();
            s_frameWaiters = new List<Coroutine>(waiting.Count);
            foreach (Coroutine coroutine in waiting)
            {
                if (coroutine.m_done || coroutine.m_owner.IsDead)
                {
                    continue;
                }
                if (frame >= coroutine.m_resumeFrame && now >= coroutine.m_resumeTime)
                {
                    due.Add(coroutine);
                }
                else
                {
                    s_frameWaiters.Add(coroutine);
                }
            }
            RunList(due, Coroutine.WaitFrame);
        }

        // Step 8: coroutines waiting on WaitForEndOfFrame.
        internal static void RunEndOfFrameWaiters()
        {
            List<Coroutine> due = s_endOfFrameWaiters;
            s_endOfFrameWaiters = new List<Coroutine>();
            RunList(due, Coroutine.WaitEndOfFrame);
        }

        // Step 4, after FixedUpdate: coroutines waiting on WaitForFixedUpdate.
        internal static void RunFixedWaiters()
        {
            List<Coroutine> due = s_fixedWaiters;
            s_fixedWaiters = new List<Coroutine>();
            RunList(due, Coroutine.WaitFixed);
        }

        private static void RunList(List<Coroutine> due, int wait)
        {
            foreach (Coroutine coroutine in due)
            {
                if (!coroutine.m_done && !coroutine.m_owner.IsDead && coroutine.m_wait == wait)
                {
                    Step(coroutine);
                }
            }
        }
    }
}
