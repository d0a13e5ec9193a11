// Stand-in for KoboldKit: the game imports this namespace but uses none of its types.
namespace KoboldKit { }
