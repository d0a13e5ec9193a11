// Stand-in for KoboldKit: the game imports this namespace but uses none of its types; an empty namespace is not seen from another assembly, so it holds one internal type.
namespace KoboldKit
{
    internal static class NamespaceMarker
    {
    }
}
