/*
 * Tints a selector's frame from three inputs: whether its character is locked, whether it sits in
 * a selection slot, and whether the pointer is over it. Start hooks the recolor to the selector's
 * hover event and to the selection manager's highlight and selection events, then runs it once to
 * set the first color. OnDestroy unhooks them and skips the manager events when that manager is
 * already gone.
 */
using UnityEngine;

public class SelectionScreenSelectorFrame : IconSpecificity
{
    [SerializeField] private SelectionScreenSelector _selector;
    [Header("Unlocked")] [SerializeField] private Color _colorValidUnselected;
    [SerializeField] private Color _colorValidHover;
    [SerializeField] private Color _colorValidSelected;
    [Header("Locked")] [SerializeField] private Color _colorInvalidUnselected;
    [SerializeField] private Color _colorInvalidHover;
    [SerializeField] private Color _colorInvalidSelected;

    public override void Start()
    {
        base.Start();
        _selector.hoverChanged += RefreshColor;
        BasicManager<PlayerCharacterSelectionManager>.instance.HighlightChanged.AddListener(RefreshColor);
        BasicManager<PlayerCharacterSelectionManager>.instance.SelectionChanged += RefreshColor;
        RefreshColor();
    }

    /// <summary>
    /// Selected wins over hover, and hover wins over the resting color; the lock state only picks
    /// which set of three colors is used. For example, a locked character that is both selected and
    /// hovered gets _colorInvalidSelected.
    /// </summary>
    private void RefreshColor()
    {
        if (_selector.RepresentedCharacter.IsLocked())
        {
            if (_selector.IsSelected())
                _icon.image.color = _colorInvalidSelected;
            else if (_selector.IsMouseOver) _icon.image.color = _colorInvalidHover;
            else _icon.image.color = _colorInvalidUnselected;
        }
        else
        {
            if (_selector.IsSelected())
                _icon.image.color = _colorValidSelected;
            else if (_selector.IsMouseOver) _icon.image.color = _colorValidHover;
            else _icon.image.color = _colorValidUnselected;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        _selector.hoverChanged -= RefreshColor;

        if (BasicManager<PlayerCharacterSelectionManager>.IsInstanceValid)
        {
            BasicManager<PlayerCharacterSelectionManager>.instance.HighlightChanged.RemoveListener(RefreshColor);
            BasicManager<PlayerCharacterSelectionManager>.instance.SelectionChanged -= RefreshColor;
        }
    }
}
