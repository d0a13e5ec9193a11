// Stand-in for MonsterLove StateMachine: the game imports this namespace but uses none of its types.
namespace MonsterLove.StateMachine { }
