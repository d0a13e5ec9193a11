/*
 * Colors and shows an icon that marks a selector character's module unlock progress. In both
 * properties the AllUnlocked scope overrides the character's own progress. Start subscribes to
 * progression changes and runs the handler once, so color and visibility are set before any change
 * arrives. OnDestroy unsubscribes only while the progression manager still exists.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class IconSpecificitySelectionScreenSelectorUnlockBarModulesAward : IconSpecificity
{
    [SerializeField] [FormerlySerializedAs("selector")]
    private SelectionScreenSelector _selector;
    public Color colorBright;
    public Color colorDark;

    /// <summary>
    /// &amp;&amp; binds tighter than ||. This is true when the scope manager exists and is in
    /// AllUnlocked mode, or else when the character's modules are fully unlocked. A missing scope
    /// manager falls through to the character check.
    /// </summary>
    protected bool IsBright =>
        BasicManager<ScopeManager>.IsInstanceValid &&
        BasicManager<ScopeManager>.instance.UnlockMode == UnlockMode.AllUnlocked ||
        _selector.RepresentedCharacter.ModuleUnlockController.IsFullyUnlocked();

    /// <summary>
    /// Same grouping as IsBright, but the fallback only needs at least one unlock point, so a
    /// partly unlocked character is visible yet dark.
    /// </summary>
    public override bool IsVisible =>
        BasicManager<ScopeManager>.IsInstanceValid &&
        BasicManager<ScopeManager>.instance.UnlockMode == UnlockMode.AllUnlocked ||
        _selector.RepresentedCharacter.ModuleUnlockController.TotalUnlockPoints > 0;

    public override void Start()
    {
        base.Start();
        BasicManager<ProgressionManager>.instance.progressionChanged.AddListener(OnProgressionChanged);
        OnProgressionChanged();
    }

    private void OnProgressionChanged()
    {
        RefreshColor();
        _icon.RefreshVisibility();
    }

    protected void RefreshColor()
    {
        if (IsBright) _icon.image.color = colorBright;
        else _icon.image.color = colorDark;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        if (BasicManager<ProgressionManager>.IsInstanceValid)
            BasicManager<ProgressionManager>.instance.progressionChanged.RemoveListener(OnProgressionChanged);
    }
}
