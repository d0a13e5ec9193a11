/*
 * Blocks battle selection and makes Jackson, Johnson and the Chronocat enemy untargetable while
 * the step runs; closing restores battle selection only.
 */
using System.Linq;
using UnityEngine;

public class TutorialSequenceSpecificityDecelerate2 : TutorialSequenceSpecificity
{
    [SerializeField] EnemyConfiguration _enemyConfigurationChronocat;
    [SerializeField] private SelectableGroup    _selectableGroupBattle;

    private Enemy Chronocat
    {
        get
        {
            // First enemy in the current battle whose configuration is the Chronocat one, or null
            // if none.
            return BasicManager<BattleManager>.instance.CurrentBattle.EnemySquad.Enemies().FirstOrDefault(x => x.EnemyConfiguration == _enemyConfigurationChronocat);
        }
    }

    public override void OnStartTutorialSequence()
    {
        base.OnStartTutorialSequence();

        _selectableGroupBattle.IsSelectable = false;

        // These flags stay true after close; the Cooldown and ChargeAccumulator2 steps set them
        // back to false.
        BasicManager<TutorialManager>.instance.PlayerCharacterJackson.InflictionConfig.CannotBeTargeted = true;
        BasicManager<TutorialManager>.instance.PlayerCharacterJohnson.InflictionConfig.CannotBeTargeted = true;
        Enemy chronocat = Chronocat;
        if (chronocat != null)
            chronocat.InflictionConfig.CannotBeTargeted = true;
    }
    public override void OnCloseTutorialSequence()
    {
        base.OnCloseTutorialSequence();

        _selectableGroupBattle.IsSelectable = true;
    }
}
