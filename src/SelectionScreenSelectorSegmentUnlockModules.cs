/*
 * Shows a module-unlock segment for a selector's character outside the Demo module scope, and only
 * when the character exists, has module unlock data and is not locked. It subscribes in OnEnable
 * and unsubscribes in OnDisable, so it gets no refreshes while inactive. Both steps are skipped
 * when there is no progression manager.
 */
using UnityEngine;

public class SelectionScreenSelectorSegmentUnlockModules : UIElement
{
    [SerializeField] public SelectionScreenSelector _selector;

    private PlayerCharacterConfiguration Character => _selector.RepresentedCharacter;

    public override bool IsVisible()
    {
        // The bare Character test uses Unity object truthiness. A missing or destroyed
        // configuration therefore ends the check before its controller is read.
        return BasicManager<ScopeManager>.instance.ModuleScope != GameScope.Demo &&
               Character &&
               Character.ModuleUnlockController.ModuleUnlockData.Count > 0 &&
               !Character.IsLocked();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        if (BasicManager<ProgressionManager>.IsInstanceValid)
        {
            BasicManager<ProgressionManager>.instance.CycleChanged += RefreshVisibility;
            BasicManager<ProgressionManager>.instance.progressionChanged.AddListener(RefreshVisibility);
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (BasicManager<ProgressionManager>.IsInstanceValid)
        {
            BasicManager<ProgressionManager>.instance.CycleChanged -= RefreshVisibility;
            BasicManager<ProgressionManager>.instance.progressionChanged.RemoveListener(RefreshVisibility);
        }
    }
}
