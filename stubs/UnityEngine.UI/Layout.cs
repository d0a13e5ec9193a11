// Stand-in for UnityEngine.UI: layout groups, elements and fitters, which place nothing and keep their settings.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
    }

    public class VerticalLayoutGroup : LayoutGroup
    {
    }

    public class LayoutElement : UIBehaviour
    {
        [SerializeField] private bool _ignoreLayout;
        [SerializeField] private float _preferredWidth = -1f;

        public bool ignoreLayout
        {
            get => _ignoreLayout;
            set => _ignoreLayout = value;
        }

        public float preferredWidth
        {
            get => _preferredWidth;
            set => _preferredWidth = value;
        }
    }

    public class AspectRatioFitter : UIBehaviour
    {
        [SerializeField] private float _aspectRatio = 1f;

        public float aspectRatio
        {
            get => _aspectRatio;
            set => _aspectRatio = value;
        }
    }

    public static class LayoutRebuilder
    {
        /// There is no layout to compute, so a rebuild changes nothing.
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }
}
