// Stand-in for UnityEngine (engine core): the screen's size, and the full-screen flag kept as set.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width
        {
            get { return 1920; }
        }

        public static int height
        {
            get { return 1080; }
        }

        public static bool fullScreen { get; set; } = true;
    }
}
