/*
 * Same fields as ActionElementCharacterDeath, but spawns an
 * ActionElementSequenceDeathPlayerCharacter instead.
 */
using UnityEngine;

public class ActionElementDeathPlayerCharacter : ActionElementCharacterDeath
{
	public override BasicSequence InstantiateSequence()
	{
		var gameObject = new GameObject();
		var commandSequence = gameObject.AddComponent<ActionElementSequenceDeathPlayerCharacter>();
		commandSequence.Source = this;
		return commandSequence;
	}
}
