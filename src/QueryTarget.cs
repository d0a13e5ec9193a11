/*
 * Base for queries that choose a target. Candidates are the ability instruction's target
 * instructions whose source is this query's element, and
 * CreatePossibleTargetingInstructionsOnTheFly can fill those in from the element's own candidate
 * list. MarkedTarget holds the highlighted choice, and each change fires TargetQueryChanged and
 * refreshes projected inflictions. Navigate moves the mark left or right through the candidates
 * with wraparound, skipping ones flagged CannotBeTargeted.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class QueryTarget : QueryBasic
{
	public bool autoTargeting;

	[SerializeField]
	protected Basic _markedTarget;

	public TargetQueryElement TargetQuerySource => ActionElement as TargetQueryElement;

	public ITargetable MarkedTarget
	{
		get
		{
			return _markedTarget as ITargetable;
		}
		set
		{
			// Kept in a serialized Basic field, so a target that is not a Basic is stored and read
			// back as null.
			_markedTarget = value as Basic;
			BasicManager<SequenceQueue>.instance.TargetQueryChanged.Invoke();
			BasicManager<InflictionProjectionManager>.instance.RefreshProjectedTargetedInflictions();
		}
	}

	public virtual List<TargetQueryInstruction> TargetingInstructions
	{
		get
		{
			if (AbilityInstruction != null)
			{
				return AbilityInstruction.TargetQueryInstructions.Where((TargetQueryInstruction x) => x.TargetSource == TargetQuerySource).ToList();
			}
			// Without an ability instruction there are no candidates, so PossibleTargets is empty.
			return new List<TargetQueryInstruction>();
		}
	}

	public virtual List<ITargetable> PossibleTargets => TargetingInstructions.Select((TargetQueryInstruction x) => x.Target).ToList();

	public override void Start()
	{
		base.Start();
		base.name = "Target Query";
	}

	public override void Selected()
	{
		BasicManager<SequenceQueue>.instance.TargetQueryChanged.Invoke();
		BasicManager<InflictionProjectionManager>.instance.RefreshProjectedTargetedInflictions();
	}

	protected virtual IEnumerator PromptTargetingToPlayer()
	{
		if (BasicManager<InputManager>.instance.IsUsingNavigation)
		{
			PreselectTarget();
		}
		TargetQuerySource.SoundConfig?.Play("hint");
		yield return null;
	}

	protected virtual void PreselectTarget()
	{
		// Null when there are no candidates.
		MarkedTarget = PossibleTargets.FirstOrDefault();
	}

	protected AbilityInstruction CreateAbilityInstructionOnTheFly()
	{
		Ability source = TargetQuerySource.Action.ActionSource as Ability;
		AbilityInstruction = AbilityInstruction.CreateAbilityInstruction(this, source);
		return AbilityInstruction;
	}

	protected void CreatePossibleTargetingInstructionsOnTheFly(AbilityInstruction abilityInstruction)
	{
		foreach (ITargetable possibleTarget in TargetQuerySource.PossibleTargets(this, BasicManager<BattleManager>.instance.CurrentBattleSequence))
		{
			abilityInstruction.TargetQueryInstructions.Add(new TargetQueryInstruction(TargetQuerySource, possibleTarget));
		}
		// Fired once after all candidates are added, not once per instruction.
		BasicManager<SequenceQueue>.instance.SequenceChanged.Invoke();
	}

	public virtual void Navigate(Vector2 navigationDirection)
	{
		// The first press only marks the first candidate; later presses move horizontally, and
		// with a single candidate the mark stays put.
		if (MarkedTarget == null)
		{
			MarkedTarget = PossibleTargets.First();
		}
		else if (navigationDirection.x > 0f && PossibleTargets.Count() > 1)
		{
			MarkedTarget = GetNextPossibleTargetPhysicalSpace(MarkedTarget);
		}
		else if (navigationDirection.x < 0f && PossibleTargets.Count() > 1)
		{
			MarkedTarget = GetPreviousPossibleTargetPhysicalSpace(MarkedTarget);
		}
	}

	/// <summary>
	/// Candidates flagged CannotBeTargeted are skipped, and the first wraps to the last. If the
	/// source is not in the filtered list, the last candidate is returned.
	/// </summary>
	protected ITargetable GetPreviousPossibleTargetPhysicalSpace(ITargetable sourceTarget)
	{
		// Unlike the combatant subclass, targets that are not IInflictable stay in the list.
		List<ITargetable> list = PossibleTargets.Where((ITargetable x) => !(x is IInflictable iInflictable) || !iInflictable.InflictionConfig.CannotBeTargeted).ToList();
		if (sourceTarget == list.FirstOrDefault() || !list.Contains(sourceTarget))
		{
			return list.LastOrDefault();
		}
		return list[list.IndexOf(sourceTarget) - 1];
	}

	protected ITargetable GetNextPossibleTargetPhysicalSpace(ITargetable sourceTarget)
	{
		List<ITargetable> list = PossibleTargets.Where((ITargetable x) => !(x is IInflictable iInflictable) || !iInflictable.InflictionConfig.CannotBeTargeted).ToList();
		// Wraps from last to first. A source not in the list gives IndexOf -1, so index 0 is
		// returned: with [A, B, C], C gives A, B gives C, and an unknown target gives A.
		if (sourceTarget == list.LastOrDefault())
		{
			return list.FirstOrDefault();
		}
		return list[list.IndexOf(sourceTarget) + 1];
	}
}
