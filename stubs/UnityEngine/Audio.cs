// Stand-in for UnityEngine (audio): clips and a source that play nothing but keep the clip they are given.
namespace UnityEngine
{
    // A clip's sound is engine data that is not written.
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        [field: SerializeField]
        public AudioClip clip { get; set; }

        public void Play()
        {
        }

        public void Stop()
        {
        }

        public void PlayOneShot(AudioClip clip)
        {
        }
    }
}
