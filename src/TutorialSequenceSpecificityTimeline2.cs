/*
 * Tutorial step that locks battle selection while it is open. On close it restores selection and
 * then instantiates the regeneration-cell tutorial window, chaining this step to the next one.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialSequenceSpecificityTimeline2 : TutorialSequenceSpecificity
{
    [SerializeField] SelectableGroup _selectableGroupBattle;
    public override void OnStartTutorialSequence()
    {
        base.OnStartTutorialSequence();

        _selectableGroupBattle.IsSelectable = false;
    }

    public override void OnCloseTutorialSequence()
    {
        base.OnCloseTutorialSequence();

        _selectableGroupBattle.IsSelectable = true;

        // Tutorial: next tutorial window (!)
        BasicManager<TutorialManager>.instance.InstantiateTutorialWindow(BasicManager<TutorialManager>.instance.tutorialWindowRegenerationCell);
    }
}
