/*
 * Base for every node of the sequence tree. Each sequence holds a source whose payload supplies
 * timing and start/end animation commands, a phase moving from waiting to active to finished, and
 * a list of child sequences. Resolve checks the source's conditions, marks itself current in the
 * queue, starts animations around optional waits, runs Content, then starts end animations and
 * marks itself finished. Parents drive children through ResolveSubsequences, which polls each
 * child's phase instead of awaiting its coroutine, so a child counts as done the moment its phase
 * reads finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine;

// wholes sequences form a tree that get resolved into a timeline.
// the sequence tree runs from abilities to actions to action elements to animation commands and back up the parent tree to the sequence source again.
// ultimately this results in a finite state machine.
public abstract class BasicSequence : Basic, ISerializable, IHasLog
{
	[SerializeField] protected Basic _source;

	public ISequenceSource Source
	{
		get { return _source as ISequenceSource; }
		// Setting the source rebuilds the payload from it, so timing and animation commands follow
		// the latest source.
		set
		{
			_source = value as Basic;
			sequencePayload = new SequencePayload(value);
		}
	}

	[SerializeField] protected SequenceTree sequenceTree;

	public SequenceTree SequenceTree
	{
		get { return sequenceTree; }
		set { sequenceTree = value; }
	}

	[SerializeField] protected SequencePhase _phase;
	[SerializeField] protected SequencePayload sequencePayload;
	public bool IsAborted;

	public SequencePhase Phase
	{
		get { return _phase; }
		set { _phase = value; }
	}

	public virtual bool IsFinished()
	{
		return Phase == SequencePhase.finished;
	}

	[SerializeField] protected SequenceLog _sequenceLog = new SequenceLog();

	public SequenceLog Log
	{
		get { return _sequenceLog; }
	}

	public void LogLine(string newLine, LogType logType = LogType.status)
	{
		Log.Log(newLine, logType);
	}

	/// <summary>
	/// Without a payload this returns the type's default value.
	/// </summary>
	public TimingSequence Timing()
	{
		if (sequencePayload != null)
		{
			return sequencePayload.timing;
		}

		return default;
	}

	public List<BasicSequence> subSequences = new List<BasicSequence>();

	public override void Awake()
	{
		base.Awake();
		Phase = SequencePhase.waiting;
	}

	public virtual void Abort()
	{
		LogLine("[BasicSequence] Aborted " + ToString());
		IsAborted = true;
		StopCoroutine(Resolve());
		StopCoroutine(Content());
		name += " X";
		LogLine("Aborted");

		// Setting finished is what releases a parent waiting in ResolveSubsequences, since that
		// loop only checks IsFinished.
		Phase = SequencePhase.finished;
	}

	public virtual IEnumerator Resolve()
	{
		name += " ->";
		LogLine("Resolve");

		if (Source != null)
		{
			if (Source is IHasConditions withCondition)
			{
				// A failed condition aborts before the phase turns active, so the sequence ends
				// finished without running Content or any animation command.
				if (!withCondition.ConditionConfig.Met(this))
				{
					LogLine("Sequence Condition not met");
					Abort();
					yield break;
				}
			}
		}
		Phase = SequencePhase.active;
		BasicManager<SequenceQueue>.instance.CurrentSequence = this;

		if (Timing().beforeAnimationCommandActivation > 0)
		{
			yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeAnimationCommandActivation));
		}
		ActivateAnimationCommands();
		if (Timing().afterAnimationCommandActivation > 0)
		{
			yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().afterAnimationCommandActivation));
		}

		yield return StartCoroutine(Content());

		DeactivateAnimationCommands();
		if (Timing().beforeEndOfSequence > 0)
		{
			yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeEndOfSequence));
		}

		name += " ✓";

		Phase = SequencePhase.finished;
	}

	protected void ActivateAnimationCommands()
	{
		if (sequencePayload == null || !sequencePayload.animationCommandsOnStart.Any())
		{
			return;
		}

		// Commands run as coroutines on the Game manager, not on this object, so stopping this
		// sequence's coroutines does not stop them.
		foreach (AnimationCommand animationCommand in sequencePayload.animationCommandsOnStart.Where(x => (x != null && x.gameObject.activeSelf && x.enabled)))
		{
			BasicManager<Game>.instance.StartCoroutine(animationCommand.Execute(this));
			// do not log these, they are animation commands and are mostly visual in nature, not game logic
		}
	}

	protected virtual IEnumerator Content()
	{
		if (subSequences.Count > 0)
		{
			yield return StartCoroutine(ResolveSubsequences());
		}
	}

	public virtual IEnumerator ResolveSubsequences()
	{
		// Children run one at a time in list order; the list is re-queried on each pass, so
		// subsequences added meanwhile are picked up and already finished ones are skipped.
		while (subSequences.Any(x => !x.IsFinished()))
		{
			BasicSequence subSequence = subSequences.Where(x => !x.IsFinished()).First();

			LogLine("Resolve subsequence " + subSequence.name + "\n");
			StartCoroutine(subSequence.Resolve());

			while (!subSequence.IsFinished())
			{
				yield return null;
			}
		}
	}

	protected void DeactivateAnimationCommands()
	{
		if (sequencePayload == null || (sequencePayload.animationCommandsOnEnd != null && sequencePayload.animationCommandsOnEnd.Count() == 0))
		{
			return;
		}
		foreach (AnimationCommand basicAnimationCommand in sequencePayload.animationCommandsOnEnd.Where(x => (x != null && x.enabled && x.gameObject && x.gameObject.activeSelf)))
		{
			BasicManager<Game>.instance.StartCoroutine(basicAnimationCommand.Execute(this));
			// do not log these, they are animation commands and are mostly visual in nature, not game logic
		}
	}

	public void AddSubSequence(BasicSequence subSequence)
	{
		subSequences.Add(subSequence);
		// Reparenting keeps the scene hierarchy in step with the tree, so destroying this object
		// also destroys the child.
		subSequence.transform.SetParent(transform);
	}

	public void RemoveSubSequence(BasicSequence subSequence)
	{
		// The child's coroutines are stopped even when it is not in this list.
		subSequence.StopAllCoroutines();

		if (subSequences.Contains(subSequence))
		{
			subSequences.Remove(subSequence);
		}
	}

	protected void DestroySubSequences()
	{
		foreach (BasicSequence subSequence in subSequences.Where(x => x != null).ToList())
		{
			Destroy(subSequence.gameObject);
		}
	}

	public virtual void EstablishFromDataObject(DataObject dataObject)
	{
	}

	public virtual DataObject ToDataObject(DataObject dataObject)
	{
		(dataObject as DataObjectSequence).log = _sequenceLog.log;

		return dataObject as DataObjectSequence;
	}
}
