// Stand-in for the Unity engine: coroutine handles and the yield instructions that scripts wait on
// (stepped by the player loop in Engine.cs).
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
        internal MonoBehaviour m_owner;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;
        internal object m_wait;
        internal int m_waitFrame;
        internal double m_resumeAt;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // Checked once a frame; the coroutine goes on once the predicate holds.
    public sealed class WaitUntil : IEnumerator
    {
        readonly Func<bool> m_predicate;
        public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }
        public object Current => null;
        public bool MoveNext() => !m_predicate();
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
    }
}
