/*
 * Spawns an ActionElementSequenceEnemyCreationFromString and serves lastCreatedEnemy as an object
 * reference for later steps. The projected lookup and the live lookup both return that field
 * unchanged, so projection sees whichever enemy was stored last. GetTargets wraps it in a one-item
 * list that may hold null.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActionElementEnemyCreationFromString : ActionElementQueuedSubsequence, IObjectReference
{
	public string fileName;
	public bool setToOwnSquad;
	
	public Enemy lastCreatedEnemy;
	public Roll initialTurnDelay;

	public Basic GetProjectedReference(AbilityInstruction instruction, BasicSequence sequence)
	{
		return lastCreatedEnemy;
	}

	public List<Basic> GetTargets(BasicSequence sequence)
	{
		return new List<Basic>() { GetReference(sequence) };
	}
	
	public Basic GetReference(BasicSequence sequence)
	{
		return lastCreatedEnemy;
	}
	
	public override BasicSequence InstantiateSequence()
	{
		var gameObject = new GameObject();
		var commandSequence = gameObject.AddComponent<ActionElementSequenceEnemyCreationFromString>();
		commandSequence.Source = this;
		return commandSequence;
	}

	
}
