using UnityEngine;

/// <summary>
/// Tutorial step that locks the battle selectables and opens the second sensors window on close.
/// </summary>
public class TutorialSequenceSensors1 : TutorialSequenceSpecificity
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

        BasicManager<TutorialManager>.instance.InstantiateTutorialWindow(BasicManager<TutorialManager>.instance.tutorialWindowSensors2);
    }
}
