// Stand-in for UnityEngine.UI: the base of the drawn UI parts, which draws nothing and keeps its colour.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color _color = Color.white;

        public virtual Color color
        {
            get => _color;
            set => _color = value;
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
