/*
 * Tutorial step that makes the battle selectables unselectable while it is open. On close it
 * restores them and then instantiates the follow-up timeline tutorial window, chaining this step
 * to the next one.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialSequenceSpecificityTimeline : TutorialSequenceSpecificity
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

        // Tutorial: second tutorial window (!)
        BasicManager<TutorialManager>.instance.InstantiateTutorialWindow(BasicManager<TutorialManager>.instance.tutorialWindowTimeline2);
    }

   
}
