// Stand-in for Sprite Outline and Glow: the game imports this namespace but uses none of its types; an empty namespace is not seen from another assembly, so it holds one internal type.
namespace Artees.UnitySpriteOutlineAndGlow
{
    internal static class NamespaceMarker
    {
    }
}
