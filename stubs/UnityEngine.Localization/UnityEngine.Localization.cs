// Stand-in for Unity Localization: the game imports this namespace but uses none of its types.
namespace UnityEngine.Localization { }
