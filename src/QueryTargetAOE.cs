/*
 * Extends QueryTarget with only a target-count limit and a serialized instruction list.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class QueryTargetAOE : QueryTarget
{
	public int limitTargetCount;

	[SerializeField]
	protected List<TargetQueryInstruction> _instructionsToExecute;
}
