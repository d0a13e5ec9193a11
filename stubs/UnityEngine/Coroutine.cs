// Stand-in for UnityEngine (engine core): coroutines and the instructions they yield, resumed by EngineLoop as the engine does.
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
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private readonly MonoBehaviour _owner;
        private object _waitingFor;
        private int _resumeFrame;
        private float _resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            Root = routine;
            _stack.Push(routine);
        }

        internal IEnumerator Root { get; }

        internal bool IsDone { get; private set; }

        internal bool RanToEnd { get; private set; }

        internal void Finish()
        {
            IsDone = true;
            _stack.Clear();
            _owner?.Coroutines.Remove(this);
        }

        internal bool Ready(bool endOfFrame)
        {
            if (IsDone || _owner == null || _owner.destroyed)
            {
                return false;
            }
            switch (_waitingFor)
            {
                case WaitForEndOfFrame _:
                    return endOfFrame;
                case null:
                    return !endOfFrame && Time.frameCount >= _resumeFrame;
                case WaitForSeconds _:
                    return !endOfFrame && Time.time >= _resumeTime;
                case Coroutine other:
                    return !endOfFrame && other.RanToEnd;
                case AsyncOperation operation:
                    return !endOfFrame && operation.isDone;
                case IEnumerator custom:
                    return !endOfFrame && !custom.MoveNext();
                default:
                    return !endOfFrame && Time.frameCount >= _resumeFrame;
            }
        }

        internal void Advance()
        {
            _waitingFor = null;
            while (_stack.Count > 0)
            {
                IEnumerator top = _stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception, _owner);
                    Finish();
                    return;
                }
                if (IsDone)
                {
                    return;
                }
                if (!moved)
                {
                    _stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction))
                {
                    _stack.Push(nested);
                    continue;
                }
                _waitingFor = current;
                _resumeFrame = Time.frameCount + 1;
                if (current is WaitForSeconds wait)
                {
                    _resumeTime = Time.time + wait.Seconds;
                }
                if (current is CustomYieldInstruction instruction && !instruction.keepWaiting)
                {
                    continue;
                }
                return;
            }
            RanToEnd = true;
            Finish();
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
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

        public void Reset()
        {
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        public WaitUntil(Func<bool> predicate)
        {
            _predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !_predicate(); }
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        public WaitWhile(Func<bool> predicate)
        {
            _predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return _predicate(); }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        public float progress
        {
            // The progress here only jumps from 0 to 1, while Unity reports values in between as
            // the operation loads.
            get { return isDone ? 1f : 0f; }
        }

        internal void Complete()
        {
            isDone = true;
        }
    }
}
