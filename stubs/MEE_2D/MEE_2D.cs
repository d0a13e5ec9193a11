// Stand-in for MEE 2D: the game imports this namespace but uses none of its types.
namespace MEE_2D { }
