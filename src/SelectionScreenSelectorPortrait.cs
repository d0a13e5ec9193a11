/*
 * Tints a selector's portrait image the same way the frame is tinted, and sets its sprite to the
 * character's portrait. Besides hover, highlight and selection events, it also recolors when the
 * progression cycle changes. The sprite is set once in Start, and no handler updates it later.
 */
using UnityEngine;

public class SelectionScreenSelectorPortrait : IconSpecificity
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
        BasicManager<ProgressionManager>.instance.CycleChanged += RefreshColor;
        RefreshColor();
        SetToSprite();
    }

    /// <summary>
    /// Priority runs selected, then hovered, then resting; the locked flag chooses between the
    /// Invalid and Valid color sets. For example, an unlocked character under the pointer but in
    /// neither slot gets _colorValidHover.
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

    private void SetToSprite()
    {
        _icon.image.sprite = _selector.RepresentedCharacter.SpritePortrait;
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

        // This is checked on its own, so a missing selection manager does not stop the cycle
        // handler from being removed.
        if (BasicManager<ProgressionManager>.IsInstanceValid)
            BasicManager<ProgressionManager>.instance.CycleChanged -= RefreshColor;
    }
}
