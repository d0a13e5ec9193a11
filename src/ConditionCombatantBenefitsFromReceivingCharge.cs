/*
 * Asks the target combatant's AI configuration whether it benefits from receiving positive charge.
 * The target is the injected object, or else it is resolved from targetReference.
 */
using UnityEngine;

public class ConditionCombatantBenefitsFromReceivingCharge : Condition
{
    public Basic targetReference;
    public SquadChoice squad;
    public bool doesNot;

	/// <summary>
	/// Warns, naming the parent transform, when doesNot is set on an instance.
	/// </summary>
	public override void Start()
    {
        base.Start();

        if(this.doesNot)
            Debug.LogWarning(this.gameObject.transform.parent + " has instance of non-refactored condition ConditionCombatantBenefitsFromReceivingCharge");

    }
	
    public override bool Met(BasicSequence sequence, Basic injectedObject = null)
    {
        Basic target = null;

        if (injectedObject != null)
        {
            target = injectedObject;
        }
        else
        {
            target = (this.targetReference as IObjectReference).GetReference(sequence);
        }
		
        // A combatant without an AIConfig fails. The target is expected to be an ICombatant.
        return (target as ICombatant).AIConfig() && (target as ICombatant).AIConfig().BenefitsFromReceivingPositiveCharge();
    }
}
