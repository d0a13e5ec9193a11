/*
 * Blocks battle selection during the step and sets the DontShowRating flag of the current battle's
 * level content to false; closing restores battle selection only.
 */
using UnityEngine;

public class TutorialSequenceSpecificityRating : TutorialSequenceSpecificity
{
    [SerializeField] private SelectableGroup    _selectableGroupBattle;

    public override void OnStartTutorialSequence()
    {
        base.OnStartTutorialSequence();

        _selectableGroupBattle.IsSelectable = false;

        (BasicManager<BattleManager>.instance.CurrentBattle.Level.Content as LevelContentBattle).DontShowRating = false;
    }
    public override void OnCloseTutorialSequence()
    {
        base.OnCloseTutorialSequence();

        _selectableGroupBattle.IsSelectable = true;
    }
}
