// Stand-in for TankDirector: the game imports this namespace but uses none of its types.
namespace TankDirector.Runtime.Extensions { }
