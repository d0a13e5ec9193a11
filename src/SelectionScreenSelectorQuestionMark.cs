/*
 * Shows a question mark over a selector whose character is locked, and brightens it while that
 * character sits in a selection slot. Visibility refreshes on cycle and selection changes, but
 * color refreshes only on selection changes; Start also sets the color once. OnDestroy removes
 * each handler only from managers that still exist.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectionScreenSelectorQuestionMark : UIElement
{
    public SelectionScreenSelector selectorPlayerCharacter;
    public Image questionMark;
    public Color colorBright;
    public Color colorDark;

    public override bool IsVisible()
    {
        return selectorPlayerCharacter.RepresentedCharacter.IsLocked();
    }

    public override void Start()
    {
        base.Start();
        BasicManager<ProgressionManager>.instance.CycleChanged += RefreshVisibility;
        BasicManager<PlayerCharacterSelectionManager>.instance.SelectionChanged += RefreshVisibility;
        BasicManager<PlayerCharacterSelectionManager>.instance.SelectionChanged += RefreshColor;
        RefreshColor();
    }

    /// <summary>
    /// Bright means the character is held in either selection slot, as reported by the selector;
    /// otherwise it is dark.
    /// </summary>
    public void RefreshColor()
    {
        if (selectorPlayerCharacter.IsSelected()) questionMark.color = colorBright;
        else questionMark.color = colorDark;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<ProgressionManager>.IsInstanceValid)
            BasicManager<ProgressionManager>.instance.CycleChanged -= RefreshVisibility;
        if (BasicManager<PlayerCharacterSelectionManager>.IsInstanceValid)
        {
            BasicManager<PlayerCharacterSelectionManager>.instance.SelectionChanged -= RefreshVisibility;
            BasicManager<PlayerCharacterSelectionManager>.instance.SelectionChanged -= RefreshColor;
        }
    }
}
