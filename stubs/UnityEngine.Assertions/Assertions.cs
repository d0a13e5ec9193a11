// Stand-in for UnityEngine.Assertions: the namespace is imported by TurnUI, which uses none of its types.
namespace UnityEngine.Assertions
{
}
