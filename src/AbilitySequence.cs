using System.Collections;
using UnityEngine;

[System.Serializable]
public class AbilitySequence : BasicSequence
{
    #region Variables

    public AbilityInstruction abilityInstruction;

    #endregion

    #region Properties

    public Ability Ability => Source as Ability;
    /// <summary>
    /// Null when Source is not an Ability.
    /// </summary>
    public ICombatant Combatant => Ability?.Combatant; // Ability is either an ActionAbility or Module - Modules are Combatants themselves

    #endregion

    #region Methods

    // - Helper ---------------------
    public BattleTurn Turn()
    {
        // Assumes the sequence tree is a SequenceTreeBattle; otherwise this throws.
        return (SequenceTree as SequenceTreeBattle).turn;
    }

    public override void Start() // name sequence after ability
    {
        base.Start();
        
        name = "Ability Sequence ";
        if (Ability)
        {
            name += Ability.AbilityCarrier.Code;
        }
    }

    protected override IEnumerator Content()
    {
        // Save current turnOrder (to compare against later to check if turnOrder has changed through effects though this ability)
        Turn().turnOrderConfig.SaveTurnOrderBefore();

        // Abilities create a separate exhaustion
        if (Ability && !Ability.dontCreateNextTurn && Ability.exhaustionConfig != null && Ability.Combatant != null)
        {
            // Random.Range on ints excludes the max, hence +1; min 2 and max 4 gives 2, 3 or 4.
            Combatant.TurnSystem.UpcomingTurn.TimeData.AbilityExhaustion += Random.Range(Ability.exhaustionConfig.MinExhaustion(), Ability.exhaustionConfig.MaxExhaustion()+1);

            // Saved again so the exhaustion added here does not count as a turn order change
            // caused by the ability's effects.
            Turn().turnOrderConfig.SaveTurnOrderBefore();
        }
        
        // ABOUT TO RESOLVE
        if (TutorialManager.IsInstanceValid)
        {
            // Blocks resolution while a tutorial window is open.
            while (TutorialManager.instance.IsTutorialWindowOpen())
            {
                yield return null;
            }
        }

        // Update module ModuleAbility flag & turn order tile
        if (Ability.AbilityCarrier is Module module)
        {
            module.ModuleAbility.HasBegunActingThisTurn = true;
        } 

        // ------ ACTION
        Action action = Ability.ActionBucket.PickAction(ActionFactuality.execution, this);
        if (action)
        {
            LogLine("Queueing action " + action.name, LogType.status);
            action.QueueSubSequence(this);
        }
        else
        {
            LogLine("No action picked", LogType.status);
        }

        // - USE ------------
        if (Combatant is Character character && character.IsEnemy())
        {
            character.RepresentationConfig.CreateWorldMessage(
                message: "name-" + Ability.AbilityCarrier.Code,
                messageType: MessageType.action);
        }
        
        if (Timing().beforeResolution > 0)
        {
            yield return StartCoroutine(TimingManager.instance.WaitForSeconds(Timing().beforeResolution));
        }
        
        // React to Subsequences by others BEFORE hooks
        if (subSequences.Count > 0)
        {
            // First pass resolves the action and anything queued before the turn order check.
            yield return StartCoroutine(ResolveSubsequences());
        }

        // Update possible turn order changes
        Turn().turnOrderConfig.SaveTurnOrderAfter();
        Turn().turnOrderConfig.RefreshTurnOrderDelta();
        // Compared against the second snapshot, so only changes made after the exhaustion step are
        // reported.
        if (Turn().turnOrderConfig.HasTurnOrderChanged())
        {
            LogLine("Turn order changed", LogType.status);
            BattleManager.instance.TurnOrderChanged.Invoke();
            BattleManager.instance.InstantiateInfoSequenceTurnOrderChanged(this);
        }
        
        // React to Subsequences by others AFTER hooks
        if (subSequences.Count > 0)
        {
            // Second pass resolves sequences added by the turn order hooks.
            yield return StartCoroutine(ResolveSubsequences());
        }
        
        // Unpress module
        if (Ability.AbilityCarrier is Module module2)
        {
            module2.ModuleAbility.HasFinishedActingThisTurn = true;
        }
        
        // Trigger AfterAbility event
        HookManager.instance.afterAbility.Invoke(this);

    }
    
    /// <summary>
    /// Stops this sequence's coroutines and subsequences, then still runs Resolve so the sequence
    /// finishes.
    /// </summary>
    public void Cancel()
    {
        Debug.Log("[AbilitySequence] Cancel Ability Sequence", this);
        DeactivateAnimationCommands();

        StopAllCoroutines();
        DestroySubSequences();

        StartCoroutine(Resolve());
    }
    #endregion
}
