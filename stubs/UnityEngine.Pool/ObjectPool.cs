// Stand-in for UnityEngine.Pool: a stack of released objects handed out again before new ones are made.
using System;
using System.Collections.Generic;

namespace UnityEngine.Pool
{
    public class ObjectPool<T> where T : class
    {
        private readonly Stack<T> _inactive;
        private readonly Func<T> _create;
        private readonly Action<T> _onGet;
        private readonly Action<T> _onRelease;
        private readonly Action<T> _onDestroy;
        private readonly bool _collectionCheck;
        private readonly int _maxSize;

        /// <summary>
        /// Unity throws when createFunc is null or maxSize is not above zero; this stub accepts
        /// both.
        /// </summary>
        public ObjectPool(Func<T> createFunc, Action<T> actionOnGet = null, Action<T> actionOnRelease = null, Action<T> actionOnDestroy = null, bool collectionCheck = true, int defaultCapacity = 10, int maxSize = 10000)
        {
            _inactive = new Stack<T>(defaultCapacity);
            _create = createFunc;
            _onGet = actionOnGet;
            _onRelease = actionOnRelease;
            _onDestroy = actionOnDestroy;
            _collectionCheck = collectionCheck;
            _maxSize = maxSize;
        }

        public T Get()
        {
            T element = _inactive.Count > 0 ? _inactive.Pop() : _create();
            _onGet?.Invoke(element);
            return element;
        }

        public void Release(T element)
        {
            if (_collectionCheck && _inactive.Contains(element))
            {
                throw new InvalidOperationException("Trying to release an object that has already been released to the pool.");
            }
            _onRelease?.Invoke(element);
            if (_inactive.Count < _maxSize)
            {
                _inactive.Push(element);
            }
            else
            {
                _onDestroy?.Invoke(element);
            }
        }
    }
}
