// Stand-in for FMOD for Unity: no sound plays; an emitter's event instance keeps its parameters, a bus its volume.
using System;
using System.Collections.Generic;
using FMOD.Studio;
using UnityEngine;

namespace FMODUnity
{
    [Serializable]
    public struct EventReference
    {
    }

    public class StudioEventEmitter : MonoBehaviour
    {
        private EventInstance _instance = EventInstance.Create();

        public void Play()
        {
            _instance.start();
        }

        public void Stop()
        {
            _instance.stop();
        }

        public void SetParameter(string name, float value, bool ignoreseekspeed = false)
        {
            _instance.setParameterByName(name, value);
        }
    }

    public static class RuntimeManager
    {
        private static readonly Dictionary<string, Bus> _buses = new Dictionary<string, Bus>();

        /// <summary>The same path always gives the same bus, so its volume is kept.</summary>
        public static Bus GetBus(string path)
        {
            if (!_buses.TryGetValue(path ?? string.Empty, out Bus bus))
            {
                bus = Bus.Create();
                _buses[path ?? string.Empty] = bus;
            }
            return bus;
        }

        public static void PlayOneShot(EventReference eventReference, Vector3 position = default)
        {
        }
    }
}
