/*
 * Base for target queries that also serve as object references. Subclasses supply
 * UnfilteredTargets, and PossibleTargets filters them through the conditions of TargetingConfig
 * when one is assigned, or else through the element's own condition list. GetProjectedReference
 * answers from an ability instruction instead of a live query.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

public abstract class TargetQueryElement : BasicQueryElement, IObjectReference, IHasFMODSound {
	[SerializeField]
	protected bool autoTargeting;
	[FormerlySerializedAs ("onlyResolveOnRuntime"), Tooltip("Set to true if e.g. the target source is asking for another target source to have resolved")]
	public bool OnlyResolveOnTheFly;
	[SerializeField, FormerlySerializedAs ("randomizeTargets")]
	public bool _randomizeTargets;
	public bool RandomizeTargets {
		get {
			return _randomizeTargets;
		}
	}
	public TargetingConfig TargetingConfig;
	[SerializeField, FormerlySerializedAs ("targetingConditions")]
	protected List<Condition> _targetingConditions;

	public List<AITargetingPreferenceSet> targetingPreferences;

	public virtual Basic GetProjectedReference(AbilityInstruction instruction = null, BasicSequence sequence = null) {
		// The instruction entry whose TargetSource is this element supplies the target; with no
		// instruction or no entry the result is null.
		if (instruction && instruction.TargetQueryInstructions.Any(x => x.TargetSource == this)) {
			return instruction.TargetQueryInstructions.Find (x => x.TargetSource == this).Target as Basic;
		}

		return null;
	}

    public virtual List<Basic> GetTargets(BasicSequence sequence) {
        return new List<Basic> ();
    }

    public virtual List<ITargetable> UnfilteredTargets(BasicSequence sequence, BattleSequence battle)
    {
        return new List<ITargetable>();
    }

    public virtual List<ITargetable> PossibleTargets(BasicSequence sequence, BattleSequence battle)
	{
		// Null conditions are skipped and a target must meet all the rest; an empty list keeps
		// every target, in UnfilteredTargets order.
		if (TargetingConfig != null)
			return UnfilteredTargets (sequence, battle).Where (t => TargetingConfig.TargetingConditions.Where (x => x != null).All(x => x.Met(sequence, t as Basic))).ToList ();
		return UnfilteredTargets (sequence, battle).Where (t => _targetingConditions.Where (x => x != null).All (x => x.Met (sequence, t as Basic))).ToList ();
	}

}
