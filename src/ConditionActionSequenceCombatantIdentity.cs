/*
 * Checks that the combatant of the action sequence behind an ActionElementSequence is the same
 * combatant that the serialized reference resolves to. Other sequence types fail.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class ConditionActionSequenceCombatantIdentity : Condition
{
    [FormerlySerializedAs("rackOwner")] [SerializeField]
    public Basic combatant;

    /// <summary>
    /// Resolves the field through IObjectReference against the given sequence. The field is
    /// expected to implement that interface.
    /// </summary>
    public Basic Combatant(BasicSequence sequence)
    {
        return (combatant as IObjectReference).GetReference(sequence);
    }
	
	
	public override bool Met(BasicSequence sequence, Basic target = null)
	{		
		return ((sequence is ActionElementSequence) && (sequence as ActionElementSequence).ActionSequence().Combatant as Basic == Combatant(sequence));
	}

}
