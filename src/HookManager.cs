/*
 * Holds a set of public UnityEvent fields that other code can subscribe to and invoke. Together
 * they give shared hook points for battles, time steps, turns, abilities, inflictions, modules and
 * combatants. The class raises none of them itself. Each field is created at construction, so
 * AddListener and Invoke can be called on it without a null check. Each event carries the sequence
 * or object tied to its moment, so listeners receive context rather than reading global state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class HookManager : BasicManager<HookManager>
{
	[SerializeField] 
	public UnityEvent<BattleSequence> onBeginningOfBattle  = new UnityEvent<BattleSequence>();
	public UnityEvent<BattleSequence> onEndOfBattle  = new UnityEvent<BattleSequence>();
	public UnityEvent<BattleSequence> afterBattle  = new UnityEvent<BattleSequence>();
	
	/// <summary>
	/// Time-step hooks carry the BattleTimeStepSequence, so a listener can read which step is
	/// starting or ending.
	/// </summary>
	public UnityEvent<BattleTimeStepSequence> onBeginningOfTimeStep = new UnityEvent<BattleTimeStepSequence>();
	public UnityEvent<BattleTimeStepSequence> onEndOfTimeStep = new UnityEvent<BattleTimeStepSequence>();
	
	/// <summary>
	/// Turn hooks pass the BattleTurn. onEndOfTurn and afterTurn give listeners two separate stages
	/// after a turn.
	/// </summary>
	public UnityEvent<BattleTurn> onBeginningOfTurn = new UnityEvent<BattleTurn>();
	
	/// <summary>
	/// Typed to the modular rack-fire ability sequence rather than the general AbilitySequence, so
	/// only that sequence type can be passed.
	/// </summary>
	public UnityEvent<AbilitySequenceModularRackFire> onBeginningOfFiringSequence = new UnityEvent<AbilitySequenceModularRackFire>();
	public UnityEvent<BattleTurn> onEndOfTurn = new UnityEvent<BattleTurn>();
	public UnityEvent<BattleTurn> afterTurn = new UnityEvent<BattleTurn>();
	/// <summary>
	/// beforeInfliction and afterInfliction share the InflictionSequence type, so one handler
	/// signature serves both.
	/// </summary>
	public UnityEvent<InflictionSequence> beforeInfliction = new UnityEvent<InflictionSequence>();
	public UnityEvent<InflictionSequence> afterInfliction = new UnityEvent<InflictionSequence>();
	public UnityEvent<AbilitySequence> afterAbility = new UnityEvent<AbilitySequence>();
	public UnityEvent<ActionSequence> afterAction = new UnityEvent<ActionSequence>();
	public UnityEvent<BasicSequence> onCharacterWound = new UnityEvent<BasicSequence>();
	public UnityEvent<ActionElementSequenceCharacterDeath> afterCombatantDeath = new UnityEvent<ActionElementSequenceCharacterDeath>();
	
	/// <summary>
	/// Two-argument events: a listener must accept both the ActionSequence and the list of trigger
	/// objects.
	/// </summary>
	public UnityEvent<ActionSequence, List<ModuleActivationTriggersBegin>> onModuleActivationBegin = 
		new UnityEvent<ActionSequence, List<ModuleActivationTriggersBegin>>();
	public UnityEvent<ActionSequence, List<ModuleActivationTriggersPerformed>> onModuleActivationPerformed = 
		new UnityEvent<ActionSequence, List<ModuleActivationTriggersPerformed>>();
	/// <summary>
	/// These two destruction hooks pass both the element sequence and the affected Module.
	/// </summary>
	public UnityEvent<ActionElementSequence, Module> beforeModuleDestruction = new UnityEvent<ActionElementSequence, Module>();
	public UnityEvent<ActionElementSequence, Module> onModuleDestruction = new UnityEvent<ActionElementSequence, Module>();
	public UnityEvent<ActionElementSequence> onMightRaise = new UnityEvent<ActionElementSequence>();
	public UnityEvent<ActionElementSequence> onModuleCreation = new UnityEvent<ActionElementSequence>();
	public UnityEvent<ActionElementSequence> onPlasmaCreation = new UnityEvent<ActionElementSequence>();
	public UnityEvent<ActionElementSequence> onCrustBroken = new UnityEvent<ActionElementSequence>();
	public UnityEvent<ActionElementSequence> onGravSpike = new UnityEvent<ActionElementSequence>();
	public UnityEvent<ActionElementSequence> onAccumulatorCharge = new UnityEvent<ActionElementSequence>();
	public UnityEvent<ActionElementSequence> onShieldDissipation = new UnityEvent<ActionElementSequence>();
	/// <summary>
	/// The only hook typed to an info sequence rather than an action, ability or battle sequence.
	/// </summary>
	public UnityEvent<InfoSequenceTurnOrderChanged> onTurnOrderChange = new UnityEvent<InfoSequenceTurnOrderChanged>();
	public UnityEvent<ActionElementSequence> onSensorTrigger = new UnityEvent<ActionElementSequence>();
}
