/*
 * Picks a single combatant target for an action. Content uses a lone pre-existing instruction
 * directly. Otherwise it builds and scores instructions for every candidate, then decides by
 * candidate count, player prompt, randomness or highest desirability. Assigning TargetedCombatant,
 * even null, sets HasSelected, which is what ends the player prompt loop. The mark can move
 * through two orderings of the candidates, both wrapping at the ends.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class QueryTargetCombatant : QueryTargetSingle
{
	[SerializeField]
	protected Basic _targetedCombatant;

	/// <summary>
	/// Sorted by ascending initiative, then name, then unique identifier, so ties still give a
	/// fixed order.
	/// </summary>
	private List<ITargetable> PossibleTargetsOrderedByPositionInTimeline => PossibleTargets.Cast<ICombatant>()
		.OrderBy((ICombatant x) => x.TurnSystem.Initiative)
		.ThenBy((ICombatant x) => x.CombatantConfiguration.Name)
		.ThenBy((ICombatant x) => x.UniqueCombatantIdentifier)
		.Cast<ITargetable>()
		.ToList();

	/// <summary>
	/// Candidates without a selectable representation, or not currently selectable, are left out;
	/// the rest are sorted by ascending screen-bounds center x.
	/// </summary>
	private List<ITargetable> PossibleTargetsOrderedBySelectablePosition => PossibleTargets.Cast<IRepresentable>()
		.Where((IRepresentable x) => x.RepresentationConfig.Selectable != null && x.RepresentationConfig.Selectable.IsSelectable)
		.OrderBy((IRepresentable x) => x.RepresentationConfig.Selectable.ScreenBounds.center.x)
		.Cast<ITargetable>()
		.ToList();

	public ICombatant TargetedCombatant
	{
		get
		{
			return _targetedCombatant as ICombatant;
		}
		set
		{
			_targetedCombatant = value as Basic;
			// Any assignment, including null, counts as a completed selection.
			HasSelected = true;
		}
	}

	protected override IEnumerator Content()
	{
		if (AbilityInstruction == null)
		{
			AbilityInstruction = CreateAbilityInstructionOnTheFly();
		}
		List<TargetQueryInstruction> list = AbilityInstruction.TargetQueryInstructions.Where((TargetQueryInstruction x) => x.TargetSource == TargetQuerySource).ToList();
		// Exactly one instruction for this query's element means the target was decided
		// beforehand; zero or several fall through to building instructions now.
		if (list.Count == 1)
		{
			LogLine("Premeditated targeting");
			_instructionToExecute = list[0];
			TargetedCombatant = _instructionToExecute.Target as ICombatant;
		}
		else
		{
			LogLine("Targeting on the fly");
			CreatePossibleTargetingInstructionsOnTheFly(AbilityInstruction);
			AbilityInstruction.EvaluateDesirability();
			if (PossibleTargets.Count() == 0)
			{
				LogLine("No possible targets");
				ActionSequence().Combatant.RepresentationConfig.CreateWorldMessage("message-notarget", MessageType.error, new Dictionary<string, string>().Append(new KeyValuePair<string, string>("$NAME$", ActionSequence().RackObject.Name())).ToDictionary((KeyValuePair<string, string> x) => x.Key, (KeyValuePair<string, string> x) => x.Value));
				// Null still sets HasSelected, so the sequence carries on with no target after
				// showing the world message with the rack object's name.
				TargetedCombatant = null;
			}
			else if (PossibleTargets.Count() == 1)
			{
				LogLine("Auto firing on single target");
				_instructionToExecute = TargetingInstructions.First();
				TargetedCombatant = _instructionToExecute.Target as ICombatant;
			}
			else if (Action.Combatant is PlayerCharacter && !autoTargeting)
			{
				// Reached only for a player-controlled combatant with autoTargeting off and two or
				// more candidates; the prompt returns once a target is assigned.
				LogLine("Prompted targeting to player");
				yield return StartCoroutine(PromptTargetingToPlayer());
			}
			else if (TargetQuerySource.RandomizeTargets)
			{
				LogLine("Auto Targeting: Randomized");
				_instructionToExecute = TargetingInstructions.RandomElement();
				TargetedCombatant = _instructionToExecute.Target as ICombatant;
			}
			else if (AbilityInstruction.TargetQueryInstructions.Any((TargetQueryInstruction x) => x.Desirability >= 0f))
			{
				LogLine("Smart Targeting by Desirability");
				// Ties at the best score are broken at random: scores -1, 2 and 2 give a random
				// pick between the two 2s. The check and the maximum run over every instruction on
				// the ability, not only this query's.
				_instructionToExecute = AbilityInstruction.TargetQueryInstructions.Where((TargetQueryInstruction x) => x.Desirability == AbilityInstruction.TargetQueryInstructions.Max((TargetQueryInstruction y) => y.Desirability)).ToList().RandomElement();
				TargetedCombatant = _instructionToExecute.Target as ICombatant;
			}
			else
			{
				// All scores below zero leave the action untargeted.
				LogLine("No Targeting instruction > Desirability 0, target nothing");
				TargetedCombatant = null;
			}
		}
		// The delay runs after the choice is made, whichever branch was taken.
		if (Timing().beforeResolution > 0f)
		{
			yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeResolution));
		}
		if (subSequences.Count > 0)
		{
			yield return StartCoroutine(ResolveSubsequences());
		}
	}

	protected override IEnumerator PromptTargetingToPlayer()
	{
		yield return StartCoroutine(base.PromptTargetingToPlayer());
		BasicManager<InputManager>.instance.StartQueryTargeting(this);
		BasicManager<SequenceQueue>.instance.TargetQueryChanged.Invoke();
		while (!HasSelected)
		{
			yield return null;
		}
		BasicManager<InputManager>.instance.StopQueryTargeting();
	}

	protected override void PreselectTarget()
	{
		// Tutorial states override the usual choice by preselecting the candidate with a fixed
		// configured name, or null if none matches.
		if (BasicManager<TutorialManager>.IsInstanceValid && BasicManager<TutorialManager>.instance.hasOpenedWindowRegenerationCell && !BasicManager<TutorialManager>.instance.hasOpenedWindowRating)
		{
			MarkedTarget = PossibleTargets.Cast<ICombatant>().FirstOrDefault((ICombatant x) => x.CombatantConfiguration.Name == "playercharacter-slopperjohnson") as ITargetable;
		}
		else if (BasicManager<TutorialManager>.IsInstanceValid && !BasicManager<TutorialManager>.instance.hasOpenedWindowRegenerationCell)
		{
			MarkedTarget = PossibleTargets.Cast<ICombatant>().FirstOrDefault((ICombatant x) => x.CombatantConfiguration.Name == "enemy-fox") as ITargetable;
		}
		else
		{
			// Booleans sort false first, so targets outside the player's squad are marked before
			// allies; non-IInflictable and untargetable candidates are excluded.
			MarkedTarget = PossibleTargets.Where((ITargetable x) => x is IInflictable iInflictable && !iInflictable.InflictionConfig.CannotBeTargeted).OrderBy((ITargetable x) => (x as IHasSquad).Squad == BasicManager<RunManager>.instance.currentRun.playerSquad).First();
		}
	}

	public override void Submit()
	{
		// With one candidate Submit confirms it even if nothing is marked; with several and no
		// mark it does nothing and the prompt keeps waiting.
		if (PossibleTargets.Count == 1)
		{
			TargetedCombatant = PossibleTargets.First() as ICombatant;
		}
		else if (MarkedTarget != null)
		{
			TargetedCombatant = MarkedTarget as ICombatant;
		}
	}

	/// <summary>
	/// Vertical input walks turn order, zaltavelal walks screen order; vertical wins when both are
	/// set.
	/// </summary>
	public override void Navigate(Vector2 navigationDirection)
	{
		if (MarkedTarget == null)
		{
			MarkedTarget = PossibleTargets.First();
		}
		else if (PossibleTargets.Count > 1)
		{
			if (navigationDirection.y > 0f)
			{
				MarkedTarget = PreviousPossibleTargetTimelineSpace(MarkedTarget);
			}
			else if (navigationDirection.y < 0f)
			{
				MarkedTarget = NextPossibleTargetTimelineSpace(MarkedTarget);
			}
			else if (navigationDirection.x > 0f)
			{
				MarkedTarget = NextPossibleTargetScreenSpace(MarkedTarget);
			}
			else if (navigationDirection.x < 0f)
			{
				MarkedTarget = PreviousPossibleTargetScreenSpace(MarkedTarget);
			}
		}
	}

	private ITargetable PreviousPossibleTargetTimelineSpace(ITargetable sourceTarget)
	{
		List<ITargetable> list = PossibleTargetsOrderedByPositionInTimeline.Where((ITargetable x) => x is IInflictable iInflictable && !iInflictable.InflictionConfig.CannotBeTargeted).ToList();
		// An IndexOf of 0 or -1 both wrap to the last entry: in [A, B, C], A and an absent target
		// give C, while C gives B.
		if (list.IndexOf(sourceTarget) <= 0)
		{
			return list.Last();
		}
		return list[list.IndexOf(sourceTarget) - 1];
	}

	private ITargetable NextPossibleTargetTimelineSpace(ITargetable sourceTarget)
	{
		List<ITargetable> list = PossibleTargetsOrderedByPositionInTimeline.Where((ITargetable x) => x is IInflictable iInflictable && !iInflictable.InflictionConfig.CannotBeTargeted).ToList();
		// Only the last entry wraps; an absent source gives IndexOf -1 and so returns the first
		// entry.
		if (sourceTarget == list.Last())
		{
			return list.First();
		}
		return list[list.IndexOf(sourceTarget) + 1];
	}

	private ITargetable PreviousPossibleTargetScreenSpace(ITargetable sourceTarget)
	{
		// Same wrap rules as the timeline versions, applied to selectable candidates in ascending
		// screen x order.
		List<ITargetable> list = PossibleTargetsOrderedBySelectablePosition.Where((ITargetable x) => x is IInflictable iInflictable && !iInflictable.InflictionConfig.CannotBeTargeted).ToList();
		if (list.IndexOf(sourceTarget) <= 0)
		{
			return list.Last();
		}
		return list[list.IndexOf(sourceTarget) - 1];
	}

	private ITargetable NextPossibleTargetScreenSpace(ITargetable sourceTarget)
	{
		List<ITargetable> list = PossibleTargetsOrderedBySelectablePosition.Where((ITargetable x) => x is IInflictable iInflictable && !iInflictable.InflictionConfig.CannotBeTargeted).ToList();
		if (sourceTarget == list.Last())
		{
			return list.First();
		}
		return list[list.IndexOf(sourceTarget) + 1];
	}
}
