// Stand-in for UnityEngine.Assertions: TurnUI imports this namespace but uses none of its types; an empty namespace is not seen from another assembly, so it holds one internal type.
namespace UnityEngine.Assertions
{
    internal static class NamespaceMarker
    {
    }
}
