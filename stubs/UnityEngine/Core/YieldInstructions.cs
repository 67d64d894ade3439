// Stand-in for Unity's YieldInstruction family (UnityEngine): what a coroutine can wait on. Not the engine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal const int WaitNone = 0;
        internal const int WaitFrame = 1;
        internal const int WaitEndOfFrame = 2;
        internal const int WaitFixed = 3;
        internal const int WaitCoroutine = 4;

        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal string m_methodName;
        internal bool m_done;
        internal int m_wait;
        internal int m_resumeFrame;
        internal float m_resumeTime;
        internal List<Coroutine> m_waiters;

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }
}
