/*
 * Blocks battle selection while the step is open; closing re-enables it and then opens the wiring
 * info window as the next tutorial window.
 */
using UnityEngine;

public class TutorialSequenceSpecificityEnergy : TutorialSequenceSpecificity
{
    [SerializeField] private SelectableGroup    _selectableGroupBattle;

    public override void OnStartTutorialSequence()
    {
        base.OnStartTutorialSequence();

        _selectableGroupBattle.IsSelectable = false;
    }

    public override void OnCloseTutorialSequence()
    {
        base.OnCloseTutorialSequence();

        _selectableGroupBattle.IsSelectable = true;

        BasicManager<TutorialManager>.instance.InstantiateTutorialWindow(BasicManager<TutorialManager>.instance.infoWindowWiring);
    }
}
