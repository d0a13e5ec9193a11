// Stand-in for MEE 2D: the game imports this namespace but uses none of its types; an empty namespace is not seen from another assembly, so it holds one internal type.
namespace MEE_2D
{
    internal static class NamespaceMarker
    {
    }
}
