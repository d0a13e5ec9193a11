// Stand-in for TankDirector: the game imports this namespace but uses none of its types; an empty namespace is not seen from another assembly, so it holds one internal type.
namespace TankDirector.Runtime.Extensions
{
    internal static class NamespaceMarker
    {
    }
}
