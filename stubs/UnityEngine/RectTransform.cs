// Stand-in for UnityEngine (engine core): a UI transform that keeps its anchors, pivot and size; no layout is computed.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - new Vector2(sizeDelta.x * pivot.x, sizeDelta.y * pivot.y); }
            set
            {
                Vector2 offset = value - offsetMin;
                sizeDelta -= offset;
                anchoredPosition += new Vector2(offset.x * (1f - pivot.x), offset.y * (1f - pivot.y));
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + new Vector2(sizeDelta.x * (1f - pivot.x), sizeDelta.y * (1f - pivot.y)); }
            set
            {
                Vector2 offset = value - offsetMax;
                sizeDelta += offset;
                anchoredPosition += new Vector2(offset.x * pivot.x, offset.y * pivot.y);
            }
        }

        /// <summary>
        /// Only sizeDelta sets the size here. In Unity the rect also adds the parent's size times
        /// the anchor spread, so the two agree only when anchorMin equals anchorMax.
        /// </summary>
        public Rect rect
        {
            get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
        }

        internal void CopyRect(RectTransform other)
        {
            anchorMin = other.anchorMin;
            anchorMax = other.anchorMax;
            pivot = other.pivot;
            sizeDelta = other.sizeDelta;
        }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            float left = -pivot.x * sizeDelta.x, bottom = -pivot.y * sizeDelta.y;
            float right = left + sizeDelta.x, top = bottom + sizeDelta.y;
            fourCornersArray[0] = TransformPoint(new Vector3(left, bottom, 0f));
            fourCornersArray[1] = TransformPoint(new Vector3(left, top, 0f));
            fourCornersArray[2] = TransformPoint(new Vector3(right, top, 0f));
            fourCornersArray[3] = TransformPoint(new Vector3(right, bottom, 0f));
        }
    }
}
