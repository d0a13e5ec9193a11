/*
 * Ties a carrier that implements IHasAbility to timing, animation commands, conditions, exhaustion
 * data and AI desirability, and turns itself into AbilitySequence objects for the sequence tree.
 * On Start it names its GameObject after the carrier's code and computes projected exhaustion from
 * its ExhaustionConfig. Assigning a projected value notifies the battle timeline through
 * ConfigurationChanged. Whether the ability can run depends on its ActionBucket picking an action.
 * Queuing creates a sequence GameObject, clones the parent's tree into it and registers it as a
 * sub-sequence of the parent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

public class Ability : Basic, IActionSource, ISequenceSource, IHasConditions {
[SerializeField, FormerlySerializedAs("carrier")] 
	private Basic _abilityCarrier; //something with an ability bucket
	/// <summary>
	/// The as-cast yields null when the assigned Basic does not implement IHasAbility, and
	/// Combatant and Start dereference the result without a check.
	/// </summary>
	public IHasAbility AbilityCarrier => _abilityCarrier as IHasAbility;

	public ICombatant Combatant =>
		AbilityCarrier.Combatant;

	public TimingSequence timingAction; //this is the information about when this sequence runs in the timeline
	public List<AnimationCommand> AnimationCommandsOnStart => _animationCommandsOnStart;

	public List<AnimationCommand> AnimationCommandsOnEnd => _animationCommandsOnEnd;

	[SerializeField, FormerlySerializedAs("animationCommandsOnStart")]
	private List<AnimationCommand> _animationCommandsOnStart = new List<AnimationCommand>();

	[SerializeField, FormerlySerializedAs("animationCommandsOnEnd")]
	private List<AnimationCommand> _animationCommandsOnEnd = new List<AnimationCommand>();

	[HideInInspector] public ConditionConfig conditionConfig;
	public ConditionConfig ConditionConfig => conditionConfig;

	public ExhaustionConfig exhaustionConfig;

	[InspectorName("Base Desirability")] public float baseWeight;
	public float desirabilityVarianceMin;
	public float desirabilityVarianceMax;

	public float GetDesirability(int randomSeed = 0)
	{
		// A seeded System.Random gives the same value for the same seed, so the same seed always
		// yields the same desirability.
		System.Random random = new System.Random(randomSeed);
		// NextDouble is in [0,1), so the result lies in [base + min, base + max); for example base
		// 5, min -1 and max 2 give 5 + r*3 - 1, from 4 up to just under 7.
		return baseWeight + (float)random.NextDouble() * (desirabilityVarianceMax - desirabilityVarianceMin) + desirabilityVarianceMin;
	}

	public AbilityAIConfig aiConfig;
	public List<AITargetingPreferenceSet> abilityPreferences = new List<AITargetingPreferenceSet>();

	[SerializeField, FormerlySerializedAs("actionConfig")]
	[FormerlySerializedAs("actionBucket")]
	private ActionBucket _actionBucket;

	public List<string> tags = new List<string>();

	public ActionBucket ActionBucket => _actionBucket;

	public bool dontCreateNextTurn;

	private int _projectedExhaustionMinimum;
	public int ProjectedExhaustionMinimum
	{
		get
		{
			return _projectedExhaustionMinimum;
		}
		set
		{
			_projectedExhaustionMinimum = value;
			// The minimum notifies the timeline on every assignment, even when the value has not
			// changed.
			BasicManager<BattleManager>.instance.timeline.ConfigurationChanged.Invoke();
		}
	}

	private int _projectedExhaustionMaximum;
	public int ProjectedExhaustionMaximum
	{
		get
		{
			return _projectedExhaustionMaximum;
		}
		set
		{
			var changedValue = false;
			// Only a real change fires ConfigurationChanged here, unlike the minimum setter, so
			// repeated equal assignments stay quiet.
			if (value != _projectedExhaustionMaximum)
			{
				changedValue = true;
			}
			_projectedExhaustionMaximum = value;
			if (changedValue)
			{
				BasicManager<BattleManager>.instance.timeline.ConfigurationChanged.Invoke();
			}
		}
	}

	public override void Start()
    {
	    base.Start();
	    name = $"Ability {AbilityCarrier.Code}";
	    // Both setters reach BasicManager<BattleManager>.instance, so a BattleManager with a
	    // timeline has to be findable by the time Start runs.
	    RefreshProjectedExhaustion();
    }
    
    protected virtual void RefreshProjectedExhaustion()
    {
	    // Unity object truthiness: with no ExhaustionConfig assigned, both projections keep their
	    // default of 0.
	    if (exhaustionConfig)
	    {
		    ProjectedExhaustionMinimum = exhaustionConfig.MinExhaustion();
		    ProjectedExhaustionMaximum = exhaustionConfig.MaxExhaustion();
	    }
    }

	public TimingSequence Timing()
	{
		return timingAction;
	}

	public virtual bool CanBeExecuted(ActionFactuality factuality, BasicSequence sequence = null) {
		// With no ActionBucket the expression becomes null != null, so the ability reports that it
		// cannot run.
		return ActionBucket?.PickAction(factuality, sequence) != null;
	}

	public BasicSequence QueueSubSequence(BasicSequence parentSequence, AbilityInstruction abilityInstruction)
	{
		// The as-cast yields null if the virtual overload creates something other than an
		// AbilitySequence, and the next line dereferences it.
		var commandSequence = QueueSubSequence(parentSequence) as AbilitySequence;
		commandSequence.abilityInstruction = abilityInstruction;
		return commandSequence;
	}
	
	public virtual BasicSequence QueueSubSequence(BasicSequence parentSequence, Basic injectedObject = null)
	{
		var commandSequence = InstantiateSequence() as AbilitySequence;
		// The child gets its own copy of the parent's tree and is then linked back to the parent;
		// parentSequence has no null check here, unlike Action.QueueSubSequence.
		commandSequence.SequenceTree = parentSequence.SequenceTree.Clone();
		commandSequence.SequenceTree.parentSequence = parentSequence;
		parentSequence.AddSubSequence(commandSequence);
		return commandSequence;
	}

	public virtual BasicSequence InstantiateSequence()
	{
		// Each call creates a fresh GameObject to host the sequence, and Source points back to
		// this ability.
		var gameObject = new GameObject();
		var commandSequence = gameObject.AddComponent<AbilitySequence>();
		commandSequence.Source = this;
		return commandSequence;
	}
}
