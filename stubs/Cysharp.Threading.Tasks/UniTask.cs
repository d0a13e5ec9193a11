// Stand-in for UniTask: awaitable delays that count frames of UnityEngine.EngineLoop and continue on the loop.
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    public enum PlayerLoopTiming
    {
        Update
    }

    /// <summary>
    /// The shared state of a UniTask: it completes once, with or without cancellation, and then
    /// runs its continuation.
    /// </summary>
    internal class UniTaskSource
    {
        private Action _continuation;

        public bool IsCompleted { get; private set; }

        public bool IsCanceled { get; private set; }

        public void Complete(bool canceled)
        {
            IsCompleted = true;
            IsCanceled = canceled;
            Action continuation = _continuation;
            _continuation = null;
            continuation?.Invoke();
        }

        public void OnCompleted(Action continuation)
        {
            if (IsCompleted)
            {
                continuation();
            }
            else
            {
                _continuation += continuation;
            }
        }
    }

    public readonly struct UniTask
    {
        private readonly UniTaskSource _source;

        internal UniTask(UniTaskSource source)
        {
            _source = source;
        }

        /// <summary>
        /// Completes on the first loop step (before Update) at which the accumulated delta time
        /// reaches the duration; a cancelled token ends it at the next step.
        /// </summary>
        public static UniTask WaitForSeconds(float duration, bool ignoreTimeScale = false, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default)
        {
            UniTaskSource source = new UniTaskSource();
            float elapsed = 0f;
            Action tick = null;
            tick = () =>
            {
                bool canceled = cancellationToken.IsCancellationRequested;
                elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                if (canceled || elapsed >= duration)
                {
                    EngineLoop.BeforeUpdate -= tick;
                    source.Complete(canceled);
                }
            };
            // delayTiming is ignored in this stub: the tick always runs on
            // EngineLoop.BeforeUpdate, whereas UniTask runs it at the player loop timing it is
            // given.
            EngineLoop.BeforeUpdate += tick;
            return new UniTask(source);
        }

        /// <summary>
        /// Gives true instead of throwing when the task was cancelled.
        /// </summary>
        public UniTask<bool> SuppressCancellationThrow()
        {
            UniTaskSource source = _source;
            UniTaskSource<bool> result = new UniTaskSource<bool>();
            source.OnCompleted(() => result.SetResult(source.IsCanceled));
            return new UniTask<bool>(result);
        }

        public Awaiter GetAwaiter()
        {
            return new Awaiter(_source);
        }

        public readonly struct Awaiter : INotifyCompletion
        {
            private readonly UniTaskSource _source;

            internal Awaiter(UniTaskSource source)
            {
                _source = source;
            }

            public bool IsCompleted => _source == null || _source.IsCompleted;

            public void GetResult()
            {
                if (_source != null && _source.IsCanceled)
                {
                    throw new OperationCanceledException();
                }
            }

            public void OnCompleted(Action continuation)
            {
                _source.OnCompleted(continuation);
            }
        }
    }

    internal sealed class UniTaskSource<T> : UniTaskSource
    {
        public T Result { get; private set; }

        public void SetResult(T result)
        {
            Result = result;
            Complete(false);
        }
    }

    public readonly struct UniTask<T>
    {
        private readonly UniTaskSource<T> _source;

        internal UniTask(UniTaskSource<T> source)
        {
            _source = source;
        }

        public Awaiter GetAwaiter()
        {
            return new Awaiter(_source);
        }

        public readonly struct Awaiter : INotifyCompletion
        {
            private readonly UniTaskSource<T> _source;

            internal Awaiter(UniTaskSource<T> source)
            {
                _source = source;
            }

            /// <summary>
            /// A default UniTask&lt;T&gt; has no source, so this throws in this stub, whereas
            /// UniTask treats a default task as completed with a default result.
            /// </summary>
            public bool IsCompleted => _source.IsCompleted;

            public T GetResult()
            {
                return _source.Result;
            }

            public void OnCompleted(Action continuation)
            {
                _source.OnCompleted(continuation);
            }
        }
    }
}
