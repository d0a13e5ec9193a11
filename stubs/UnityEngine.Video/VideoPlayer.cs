// Stand-in for UnityEngine.Video: a video player that shows nothing; no clip is ever loaded, so it never plays.
namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public bool isPlaying => false;
    }
}
