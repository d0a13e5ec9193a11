// Stand-in for UnityEngine.EventSystems: the scene raycaster, a component that casts nothing.
namespace UnityEngine.EventSystems
{
    public class PhysicsRaycaster : UIBehaviour
    {
    }
}
