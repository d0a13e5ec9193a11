/*
 * Blocks the modules selectable group, not the battle group, during the step; closing re-enables
 * it and opens the second grav-charge info window.
 */
using UnityEngine;

public class TutorialSequenceSpecificityGravCharge : TutorialSequenceSpecificity
{
    [SerializeField] private SelectableGroup    _selectableGroupModules;

    public override void OnStartTutorialSequence()
    {
        base.OnStartTutorialSequence();

        _selectableGroupModules.IsSelectable = false;
    }
    public override void OnCloseTutorialSequence()
    {
        base.OnCloseTutorialSequence();

        _selectableGroupModules.IsSelectable = true;

        BasicManager<TutorialManager>.instance.InstantiateTutorialWindow(BasicManager<TutorialManager>.instance.infoWindowGravCharge2);
    }
}
