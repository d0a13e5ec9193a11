// Stand-in for Code Control: the game imports this namespace but uses none of its types.
namespace CodeControl { }
