// Stand-in for UnityEngine: an axis-aligned 2D rectangle (position and size).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Rect
    {
        /// <summary>
        /// Plain public fields here; Unity's Rect exposes x, y, width and height as properties.
        /// </summary>
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public static Rect MinMaxRect(float xmin, float ymin, float xmax, float ymax) =>
            new Rect(xmin, ymin, xmax - xmin, ymax - ymin);
    }
}
