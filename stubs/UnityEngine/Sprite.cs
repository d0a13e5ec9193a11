// Stand-in for UnityEngine (sprites): a sprite asset, whose image is engine data that is not written.
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Rect rect { get; }
    }
}
