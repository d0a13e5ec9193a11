/*
 * Blocks battle selection while the step runs and makes both player characters, Jackson and
 * Johnson, targetable again; closing restores battle selection but leaves targetability as set.
 */
using UnityEngine;

public class TutorialSequenceSpecificityCooldown : TutorialSequenceSpecificity
{
    [SerializeField] private SelectableGroup    _selectableGroupBattle;

    public override void OnStartTutorialSequence()
    {
        base.OnStartTutorialSequence();

        _selectableGroupBattle.IsSelectable = false;

        // Reverses the untargetable flags that the Decelerate2 step sets.
        BasicManager<TutorialManager>.instance.PlayerCharacterJackson.InflictionConfig.CannotBeTargeted = false;
        BasicManager<TutorialManager>.instance.PlayerCharacterJohnson.InflictionConfig.CannotBeTargeted = false;
    }
    public override void OnCloseTutorialSequence()
    {
        base.OnCloseTutorialSequence();

        _selectableGroupBattle.IsSelectable = true;
    }
}
