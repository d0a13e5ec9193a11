// Stand-in for UnityEngine (engine core): the game's script base, with coroutines and delayed invokes run by EngineLoop.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal readonly List<InvokeEntry> Invokes = new List<InvokeEntry>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            if (gameObject == null || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                coroutine.Finish();
                return coroutine;
            }
            Coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.Finish();
                Coroutines.Remove(routine);
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine coroutine in Coroutines.Where(c => c.Root == routine).ToList())
            {
                StopCoroutine(coroutine);
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in Coroutines.ToList())
            {
                coroutine.Finish();
            }
            Coroutines.Clear();
        }

        public void Invoke(string methodName, float time)
        {
            Invokes.Add(new InvokeEntry { MethodName = methodName, Due = Time.time + time, Rate = -1f });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Invokes.Add(new InvokeEntry { MethodName = methodName, Due = Time.time + time, Rate = repeatRate });
        }

        public void CancelInvoke()
        {
            Invokes.Clear();
        }

        public void CancelInvoke(string methodName)
        {
            Invokes.RemoveAll(i => i.MethodName == methodName);
        }

        internal void RunInvokes()
        {
            foreach (InvokeEntry entry in Invokes.ToList())
            {
                if (entry.Due > Time.time || !Invokes.Contains(entry))
                {
                    continue;
                }
                if (entry.Rate > 0f)
                {
                    entry.Due += entry.Rate;
                }
                else
                {
                    Invokes.Remove(entry);
                }
                // A method that cannot be found is skipped silently here, whereas Unity logs an
                // error saying the invoked method couldn't be called.
                Lifecycle.Call(this, entry.MethodName);
            }
        }

        internal class InvokeEntry
        {
            public string MethodName;
            public float Due;
            public float Rate;
        }
    }
}
