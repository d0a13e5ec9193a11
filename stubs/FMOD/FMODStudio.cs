// Stand-in for the FMOD Studio API: handles that play nothing; a bus keeps its volume, an event instance its parameters.
using System.Collections.Generic;

namespace FMOD.Studio
{
    public struct Bus
    {
        private float[] _volume;

        internal static Bus Create()
        {
            return new Bus { _volume = new[] { 1f } };
        }

        public void setVolume(float volume)
        {
            _volume[0] = volume;
        }

        public void getVolume(out float volume)
        {
            volume = _volume[0];
        }
    }

    public struct EventInstance
    {
        private Dictionary<string, float> _parameters;

        internal static EventInstance Create()
        {
            return new EventInstance { _parameters = new Dictionary<string, float>() };
        }

        public void start()
        {
        }

        public void stop()
        {
        }

        public void setParameterByName(string name, float value)
        {
            _parameters[name] = value;
        }
    }
}
