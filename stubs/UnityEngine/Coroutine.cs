// Stand-in for the Unity engine (headless, in memory): Coroutine, a running routine and what it waits for.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Steps a routine in the host's frame loop: Advance runs it up to its next yield, running a
    /// yielded IEnumerator to its end first, and Ready tells when that wait is over. An exception
    /// ends the routine and is logged.
    /// </summary>
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour _owner;
        internal readonly string _methodName;
        internal bool _done;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private int _frame;
        private float _until;
        private bool _endOfFrame;
        private Coroutine _waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            _owner = owner;
            _methodName = methodName;
            _stack.Push(routine);
        }

        // Whether its wait is over: in the frame's coroutine step (atEndOfFrame false) or at the end of the frame.
        internal bool Ready(bool atEndOfFrame)
        {
            if (_done || atEndOfFrame != _endOfFrame)
            {
                return false;
            }
            if (_waitFor != null)
            {
                return _waitFor._done;
            }
            return atEndOfFrame ? Host.FrameCount >= _frame : Host.FrameCount > _frame && Time.time >= _until;
        }

        // Runs the routine to its next wait; a yielded IEnumerator runs to its end first.
        internal void Advance()
        {
            while (!_done)
            {
                IEnumerator top = _stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    _done = true;
                    Debug.LogException(e);
                    return;
                }
                if (_done)
                {
                    return;
                }
                if (!moved)
                {
                    _stack.Pop();
                    _done = _stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator)
                {
                    _stack.Push((IEnumerator)top.Current);
                    continue;
                }
                Wait(top.Current);
                return;
            }
        }

        private void Wait(object instruction)
        {
            _frame = Host.FrameCount;
            _until = 0f;
            _endOfFrame = instruction is WaitForEndOfFrame;
            _waitFor = instruction as Coroutine;
            if (instruction is WaitForSeconds)
            {
                _until = Time.time + ((WaitForSeconds)instruction)._seconds;
            }
            if (_endOfFrame && !Host.InFrame)
            {
                _frame++;
            }
        }
    }
}
