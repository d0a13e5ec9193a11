/*
 * Spawns an ActionElementSequenceCharacterDeath whose Source is this element; hPConfig is not
 * copied onto the sequence here.
 */
using UnityEngine;

public class ActionElementCharacterDeath : ActionElementQueuedSubsequence
{
	public HPConfig hPConfig;

	public override BasicSequence InstantiateSequence()
	{
		var gameObject = new GameObject();
		var commandSequence = gameObject.AddComponent<ActionElementSequenceCharacterDeath>();
		commandSequence.Source = this;
		return commandSequence;
	}
}
