// Stand-in for Gameplay Ingredients: the game imports this namespace but uses none of its types; an empty namespace is not seen from another assembly, so it holds one internal type.
namespace GameplayIngredients.Actions
{
    internal static class NamespaceMarker
    {
    }
}
