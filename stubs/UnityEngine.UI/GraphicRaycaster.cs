// Stand-in for UnityEngine.UI: the canvas raycaster, a component that casts nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GraphicRaycaster : UIBehaviour
    {
    }
}
