/*
 * Narrows the death hook to one combatant when a reference is set, or reacts to any death when it
 * is empty.
 */
using UnityEngine;
using UnityEngine.Serialization;

[System.Obsolete("Use HookActionsAfterDeath instead")]
public class HookActionOnCharacterDeath : HookActionOnDeath
{
	[FormerlySerializedAs("characterReference")]
	public Basic optionalSpecificCharacterReference;

	/// <summary>
	/// Logs a deprecation warning each time the editor validates this component.
	/// </summary>
	public void OnValidate()
	{
		Debug.LogWarning("HookActionOnCharacterDeath is deprecated. Use HookActionsAfterDeath instead.", this);
	}

	public override void Trigger(ActionElementSequenceCharacterDeath deathSequence)
	{
		// Three cases: if the reference resolves, for this death, to the dying combatant, the hook
		// fires; if the reference is null, any death fires it; a reference that is set but does
		// not match, or is not an IObjectReference, fires nothing.
		if (optionalSpecificCharacterReference is IObjectReference optionalSpecificCharacterReference2 && optionalSpecificCharacterReference2.GetReference(deathSequence) == deathSequence.IHasHPConfig as Basic)
		{
			base.Trigger(deathSequence);
		}
		else
		{
			if (!(optionalSpecificCharacterReference == null))
			{
				return;
			}
			base.Trigger(deathSequence);
		}
	}
}
