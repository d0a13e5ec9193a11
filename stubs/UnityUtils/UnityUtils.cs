// Stand-in for UnityUtils: the game imports this namespace but uses none of its types.
namespace UnityUtils { }
