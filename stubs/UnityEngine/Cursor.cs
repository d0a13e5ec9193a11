// Stand-in for UnityEngine (engine core): the mouse cursor's visibility, kept as set.
namespace UnityEngine
{
    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }
}
