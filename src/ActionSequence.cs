/*
 * Runs one action as a sequence step. After an optional pre-resolution wait it walks the action's
 * non-null elements in order. Queued-subsequence elements build a child sequence that is resolved
 * before the next element starts, and every other element executes at once. Leftover subsequences
 * are resolved afterwards, then the after-action hook fires.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

[Serializable]
public class ActionSequence : BasicSequence
{
	public Action Action
	{
		get { return Source as Action; }
	}

	public IActionSource ActionSource
	{
		get { return Action?.ActionSource; }
	}

	public IRackObject RackObject
	{
		get { return Action?.GetRackObject(); }
	}

	public ICombatant Combatant
	{
		get { return Action?.Combatant; }
	}

	public AbilitySequence AbilitySequence
	{
		get
		{
			// The enclosing ability is found only through the sequence tree's parent, so if the
			// parent is any other sequence type this is null and Ability() returns null too.
			if (SequenceTree.ParentSequence() is AbilitySequence abilitySequence)
			{
				return abilitySequence;
			}
			return null;
		}
	}

	public Ability Ability()
	{
		if (AbilitySequence != null)
		{
			return AbilitySequence.Ability;
		}
		return null;
	}

	public override void Start()
	{
		base.Start();
		name = "Action Sequence ";
		if (Action)
		{
			name += Action.name;
		}
	}

	protected override IEnumerator Content()
	{
		if (Action)
		{
			if (Timing().beforeResolution > 0)
			{
				yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeResolution));
			}

			// ToList snapshots the filtered elements once, so changes to the action's element list
			// while a subsequence is awaited do not alter this loop.
			foreach (ActionElement actionElement in Action.ActionElements.Where(x => x != null).ToList())
			{
				if (actionElement is ActionElementQueuedSubsequence)
				{
					BasicSequence actionElementQueuedSubsequence = (actionElement as ActionElementQueuedSubsequence).QueueSubSequence(this);

					if (actionElementQueuedSubsequence != null)
					{
						yield return StartCoroutine(actionElementQueuedSubsequence.Resolve());
					}
				}
				else
				{
					actionElement.Execute(this);
				}
			}
		}

		if (subSequences.Count > 0)
		{
			yield return StartCoroutine(ResolveSubsequences());
		}

		BasicManager<HookManager>.instance.afterAction.Invoke(this);
	}

	public void Cancel()
	{
		Debug.Log("[ActionSequence] CANCEL action", this);
		DeactivateAnimationCommands();
		// Coroutines on this object are stopped and the children destroyed before Resolve restarts
		// from its beginning.
		StopAllCoroutines();
		DestroySubSequences();
		StartCoroutine(Resolve());
	}
}
