using UnityEngine;

/// <summary>
/// Manages screen space to determine which selectable is selected next if navigation is performed.
/// </summary>
[CreateAssetMenu(fileName = "SelectableGroup", menuName = "BrataVia/Selectable Group")]
public class SelectableGroup : SelectionRuntimeSet
{
    public bool IsSelectable { get; set; } = true;

    [SerializeField]
    private bool _canExitLeft = true;

    [SerializeField]
    private bool _canExitTop = true;

    [SerializeField]
    private bool _canExitRight = true;

    [SerializeField]
    private bool _canExitBottom = true;

    /// <summary>
    /// Zaltavelal and vertical parts are checked separately and ANDed, so a diagonal such as (-1,
    /// 1) exits only if both left and top allow it; a zero direction always returns true.
    /// </summary>
    public bool CanExitInDirection(Vector2 direction)
    {
        bool result = true;

        if (direction.x < 0.0f)
        {
            result = _canExitLeft;
        }
        else if (direction.x > 0.0f)
        {
            result = _canExitRight;
        }

        if (direction.y > 0.0f)
        {
            result &= _canExitTop;
        }
        else if (direction.y < 0.0f)
        {
            result &= _canExitBottom;
        }

        return result;
    }
}
