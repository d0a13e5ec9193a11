// Stand-in for UnityEngine (engine core): the player loop. The host calls Step once per frame; this member is the stand-in's own.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private static readonly List<(Object target, float due)> _pendingDestroys = new List<(Object, float)>();
        private static float _fixedTimeAccumulator;

        /// <summary>Runs each frame after the Start messages, before Update.</summary>
        public static event Action BeforeUpdate;

        /// <summary>Runs each frame after Update and the coroutines, before LateUpdate.</summary>
        public static event Action AfterUpdate;

        /// <summary>Runs at the end of each frame, before pending destroys take effect.</summary>
        public static event Action EndOfFrame;

        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            ForEachLive(b => !b.started, b =>
            {
                b.started = true;
                Lifecycle.Call(b, "Start");
            });
            _fixedTimeAccumulator += Time.deltaTime;
            while (Time.fixedDeltaTime > 0f && _fixedTimeAccumulator >= Time.fixedDeltaTime)
            {
                _fixedTimeAccumulator -= Time.fixedDeltaTime;
                // Each fixed step runs only FixedUpdate here; Unity also steps physics after it
                // and sends collision and trigger messages.
                ForEachLive(b => b.started, b => Lifecycle.Call(b, "FixedUpdate"));
            }
            BeforeUpdate?.Invoke();
            ForEachLive(b => b.started, b => Lifecycle.Call(b, "Update"));
            foreach (MonoBehaviour behaviour in Lifecycle.Live.OfType<MonoBehaviour>().ToList())
            {
                if (!behaviour.destroyed)
                {
                    behaviour.RunInvokes();
                }
            }
            ResumeCoroutines(false);
            AfterUpdate?.Invoke();
            ForEachLive(b => b.started, b => Lifecycle.Call(b, "LateUpdate"));
            ResumeCoroutines(true);
            SceneManagement.SceneManager.CompletePending();
            EndOfFrame?.Invoke();
            foreach (var pending in _pendingDestroys.Where(p => p.due <= Time.time).ToList())
            {
                _pendingDestroys.Remove(pending);
                Object.DestroyImmediate(pending.target);
            }
        }

        private static void ForEachLive(Func<Behaviour, bool> filter, Action<Behaviour> action)
        {
            foreach (Behaviour behaviour in Lifecycle.Live.ToList())
            {
                if (!behaviour.destroyed && behaviour.isActiveAndEnabled && filter(behaviour))
                {
                    action(behaviour);
                }
            }
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (MonoBehaviour behaviour in Lifecycle.Live.OfType<MonoBehaviour>().Where(b => b.Coroutines.Count > 0).ToList())
            {
                foreach (Coroutine coroutine in behaviour.Coroutines.ToList())
                {
                    if (coroutine.Ready(endOfFrame))
                    {
                        coroutine.Advance();
                    }
                }
            }
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            _pendingDestroys.Add((target, Time.time + delay));
        }
    }
}
