// Stand-in for Steamworks.NET: a running Steam client kept in this process; SteamManager reports it initialised, SteamAPI delivers queued callbacks on RunCallbacks, which runs each frame of the loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public static class SteamManager
    {
        /// <summary>The stand-in plays a running Steam client, so Steam is always available.</summary>
        public static bool Initialized => true;
    }

    public static class SteamAPI
    {
        private static readonly Queue<Action> _pending = new Queue<Action>();

        /// <summary>The running client's callbacks are run each frame, as the game's Steam manager does in Update.</summary>
        static SteamAPI()
        {
            EngineLoop.AfterUpdate += RunCallbacks;
        }

        /// <summary>Delivers every callback queued so far to the live Callback handles of its type.</summary>
        public static void RunCallbacks()
        {
            int count = _pending.Count;
            for (int i = 0; i < count; i++)
            {
                _pending.Dequeue()();
            }
        }

        internal static void Post<T>(T param)
        {
            _pending.Enqueue(() => Callback<T>.Dispatch(param));
        }
    }

    /// <summary>
    /// A subscription to one callback type; it lasts only while the handle stays referenced, as in Steam.
    /// </summary>
    public sealed class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        private static readonly List<WeakReference<Callback<T>>> _handles = new List<WeakReference<Callback<T>>>();

        private readonly DispatchDelegate _func;

        private Callback(DispatchDelegate func)
        {
            _func = func;
        }

        public static Callback<T> Create(DispatchDelegate func)
        {
            var callback = new Callback<T>(func);
            _handles.Add(new WeakReference<Callback<T>>(callback));
            return callback;
        }

        internal static void Dispatch(T param)
        {
            _handles.RemoveAll(handle => !handle.TryGetTarget(out _));
            foreach (var handle in _handles.ToArray())
            {
                if (handle.TryGetTarget(out var callback))
                {
                    callback._func(param);
                }
            }
        }
    }
}
