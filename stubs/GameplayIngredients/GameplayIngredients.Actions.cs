// Stand-in for Gameplay Ingredients: the game imports this namespace but uses none of its types.
namespace GameplayIngredients.Actions { }
