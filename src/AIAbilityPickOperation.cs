/*
 * Chooses the ability instruction an AI combatant will use this turn, leaving the result in
 * SelectedAbilityInstruction, which is null on every failure path. Perform runs three steps whose
 * order matters. First it expands each non-null, executable ability into candidate
 * AbilityInstructions, one per target combination. Then each candidate scores its own
 * desirability. Last, it keeps the candidates with the highest positive score and breaks ties with
 * the turn's random seed. The candidates accumulate in _allPossibleMoves, which all three steps
 * share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

[Serializable]
public class AIAbilityPickOperation : BasicOperation
{
    public BasicSequence sequence;
    public BattleSequence battle;
    public BattleTurn turn;

    /// <summary>
    /// The same factuality is passed to CanBeExecuted and PickAction, so both the executability
    /// check and the action choice judge the ability under one set of facts.
    /// </summary>
    [SerializeField, FormerlySerializedAs("factuality")] private ActionFactuality _factuality = default;

    /// <summary>
    /// The constructor stores the caller's list reference itself, so changes the caller makes to
    /// that list later are seen here.
    /// </summary>
    [SerializeField, FormerlySerializedAs("allAbilities")] public List<Ability> _allAbilities = new List<Ability>();
    /// <summary>
    /// Filled by projection, then reordered by descending TotalDesirability during picking.
    /// </summary>
    [SerializeField] private List<AbilityInstruction> _allPossibleMoves = new List<AbilityInstruction>();
    /// <summary>
    /// Read by callers after Perform; it is null when no sequence, no candidate, no turn or no
    /// positive score exists.
    /// </summary>
    public AbilityInstruction SelectedAbilityInstruction = null;

    public AIAbilityPickOperation(BasicSequence sequence, BattleSequence battle, BattleTurn turn, List<Ability> abilities, ActionFactuality factuality)
    {
        this.sequence = sequence;
        this.battle = battle;
        this.turn = turn;
        _allAbilities = abilities;
        _factuality = factuality;
    }

    public override void Perform()
    {
        base.Perform();

        //1: Error Path
        //Fail if there is no sequence
        if (sequence == null)
        {
            LogLine("No sequence", LogType.error);
            // Reset so that a value left from an earlier run is not mistaken for this run's pick.
            SelectedAbilityInstruction = null;
            return;
        }
        
        //2: Grab possible Moves
        ProjectPossibleMoves();

        //3: Evaluate Desirability of Moves
        EvaluateDesirabilityOfPossibleMoves();

        //4: Pick Desirable move
        PickDesirableMove();
    }

    /// <summary>
    /// Builds the candidate list from _allAbilities. An ability that cannot run, or whose bucket
    /// yields no action, adds nothing.
    /// </summary>
    protected void ProjectPossibleMoves()
    {
        LogLine("ABILITY OPTIONS:", LogType.status);
        foreach (Ability ability in _allAbilities.Where(x=>x != null))
        {
            // The carrier's code is logged only when the carrier is a Basic, so other carriers
            // leave no name line in the log.
            var codable = ability.AbilityCarrier as Basic;
            if (codable != null) LogLine("- " + codable.Code, LogType.status);
            
            if (!ability.CanBeExecuted(_factuality, sequence))
            {
                LogLine("--- executable: FALSE", LogType.status);
                continue;
            }
            LogLine("-- executable: TRUE", LogType.status);

            // Modular rack fire abilities become a single target-less instruction without
            // consulting their action bucket at all.
            if (ability is AbilityModularRackFire)
            {
                _allPossibleMoves.Add(AbilityInstruction.CreateAbilityInstruction(sequence, ability));
                continue;
            }

            // The picked action's target query elements decide how many candidates this ability
            // produces.
            var action = ability.ActionBucket.PickAction(_factuality, sequence);
            
            if (!action)
            {
	            LogLine("Ability " + ability.Code + " has no action.", LogType.error);
	            continue;
            }

            ProjectPossibleMoves(sequence, ability, action);
        }
    }

    /// <summary>
    /// Only combatant target queries that are not resolved on the fly count as single-target
    /// sources. With 0 sources the result is one instruction. With 2 sources it is every pair of
    /// distinct targets: if both sources can reach the same 3 combatants, that gives 3 × 3 − 3 = 6
    /// instructions. With 1 source or 3 or more, each (source, target) pair gets its own
    /// instruction. For example, sources with 2 and 4 targets give 6 instructions, each filling
    /// only one source.
    /// </summary>
    public void ProjectPossibleMoves(BasicSequence sequence, Ability ability, Action action)
    {
        var singleTargetSources = action.ActionElements
            .Where(x=>x is TargetQueryElementCombatants && !((TargetQueryElementCombatants)x).OnlyResolveOnTheFly)
            .Cast<TargetQueryElementCombatants>()
            .ToList();
        
        if (singleTargetSources.Count == 0) //No single target
        {
            var ai = AbilityInstruction.CreateAbilityInstruction(sequence, ability);
            LogLine($"New ability setting for {ability.name}: No single target sources", LogType.status);
            _allPossibleMoves.Add(ai);
            return;
        }
        
        if (singleTargetSources.Count == 2) //Two single targets
        {
            // Targets are drawn from BattleManager's current battle sequence rather than from this
            // operation's battle field, and the second source's targets are queried again for
            // every first target.
            foreach (var source1Target in singleTargetSources[0].PossibleTargets(sequence, BattleManager.instance.CurrentBattleSequence))
            foreach (var source2Target in singleTargetSources[1].PossibleTargets(sequence, BattleManager.instance.CurrentBattleSequence)
                .Where(x=>x != source1Target))
            { 
                var ai = AbilityInstruction.CreateAbilityInstruction(sequence, ability);
                
                var tq1 = new TargetQueryInstruction(singleTargetSources[0], source1Target);
                ai.TargetQueryInstructions.Add(tq1);
                
                var tq2 = new TargetQueryInstruction(singleTargetSources[1], source2Target);
                ai.TargetQueryInstructions.Add(tq2);
                
                LogLine($"New ability setting for {ability.name} -> {singleTargetSources[0].name} -> {source1Target.Code}; {singleTargetSources[1].name} -> {source2Target.Code}", LogType.status);
                _allPossibleMoves.Add(ai);
            }
            
            return;
        }
        
        foreach (var source in singleTargetSources)
        foreach (var target in source.PossibleTargets(sequence, BattleManager.instance.CurrentBattleSequence))
        {
	        var ai = AbilityInstruction.CreateAbilityInstruction(sequence, ability);
	           
	        var tq = new TargetQueryInstruction(source, target);
	        ai.TargetQueryInstructions.Add(tq);
	        
	        LogLine($"New ability setting for {ability.name} -> {source.name} -> {target.Code}", LogType.status);
	        _allPossibleMoves.Add(ai);
        }
    }

    /// <summary>
    /// Adds one target option per distinct target to an existing instruction. It considers AOE
    /// elements whose limitTargetCount is non-zero and that are not resolved on the fly, and
    /// Distinct keeps a target reachable twice from counting twice.
    /// </summary>
    private void AddProjectedTargetQueryInstructionsForAOETargetSources(BasicSequence sequence, AbilityInstruction abilityInstruction, Action action)
    {
        var aoeTargetSources = action.ActionElements
            .Where(x=>x is TargetQueryElementAOE && ((TargetQueryElementAOE)x).limitTargetCount != 0)
            .Cast<TargetQueryElementAOE>()
            .Where(x=>!x.OnlyResolveOnTheFly)
            .ToList();
        
        foreach (var aoeTargetSource in aoeTargetSources)
        {
	        abilityInstruction.LogLine("Added Target Options for " + aoeTargetSource.name, LogType.status);
	        var targets = aoeTargetSource.PossibleTargets(sequence, BattleManager.instance.CurrentBattleSequence).Distinct();
	        foreach (var target in targets)
	        {
		        var newTQI = new TargetQueryInstruction(aoeTargetSource, target);
		        abilityInstruction.TargetQueryInstructions.Add(newTQI);
		        newTQI.LogLine("Added Target Option " + target.Code, LogType.status);
	        }
        }
    }

    /// <summary>
    /// This must run before PickDesirableMove, which reads TotalDesirability from every candidate.
    /// </summary>
    private void EvaluateDesirabilityOfPossibleMoves()
    {
        foreach (AbilityInstruction ability in _allPossibleMoves)
        {
            ability.EvaluateDesirability();
        }
    }
    
    /// <summary>
    /// An empty candidate list is checked before a missing turn, so when both hold, the log reads
    /// "NO ABILITY SETTINGS".
    /// </summary>
    private void PickDesirableMove()
    {
        if (_allPossibleMoves.Count == 0)
        {
            LogLine("NO ABILITY SETTINGS", LogType.unclean);
            SelectedAbilityInstruction = null;
        }
        else if (!turn)
        {
            LogLine("NO TURN", LogType.unclean);
            SelectedAbilityInstruction = null;
        }
        else
        {
            _allPossibleMoves = _allPossibleMoves.OrderByDescending(x => x.TotalDesirability).ToList();
            
            //Ability lists are only valid when they contain at least one ability with desirability > 0
            var preferredAbilityInstructions = _allPossibleMoves.Where(x =>
                x.TotalDesirability > 0
                && x.TotalDesirability == _allPossibleMoves.Max(a => a.TotalDesirability)
            ).ToList();
            
            if (preferredAbilityInstructions.Count == 1)
            {
                SelectedAbilityInstruction = preferredAbilityInstructions.First();
                LogLine("SELECTED : \n" + SelectedAbilityInstruction.name, LogType.status);
            }
            else if (preferredAbilityInstructions.Count > 1)
            {
                // The choice is seeded by the turn, so the same seed and candidate order repeat
                // the same pick.
                SelectedAbilityInstruction = preferredAbilityInstructions.RandomElement(turn.randomSeed);
                LogLine("SELECTED : \n" + SelectedAbilityInstruction.name, LogType.status);
            }
            else
            {
                SelectedAbilityInstruction = null;
                LogLine("NO ABILITY WITH DESIRABILITY > 0", LogType.status);
            }
        }

        // Projected inflictions are refreshed whatever the outcome, but only while that manager
        // instance is valid.
        if(BasicManager<InflictionProjectionManager>.IsInstanceValid)
	        BasicManager<InflictionProjectionManager>.instance.RefreshProjectedTargetedInflictions();
    }
}
