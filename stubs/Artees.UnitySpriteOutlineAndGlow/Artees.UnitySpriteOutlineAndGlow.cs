// Stand-in for Sprite Outline and Glow: the game imports this namespace but uses none of its types.
namespace Artees.UnitySpriteOutlineAndGlow { }
