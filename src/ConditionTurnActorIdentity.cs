/*
 * Checks whether a given object is the combatant acting in the current battle turn, comparing by
 * reference. The injected object takes precedence and is used exactly as given. Otherwise
 * targetReference is followed through IObjectReference links until a combatant is reached.
 */
using UnityEngine;

public class ConditionTurnActorIdentity : Condition
{
    public Basic targetReference;

    protected BattleTurn Turn(BasicSequence sequence) => BasicManager<BattleManager>.instance.CurrentTurn();

    public override bool Met(BasicSequence sequence, Basic injectedObject = null)
    {
        if (!(bool)(Object)this.Turn(sequence))
        {
            Debug.LogWarning((object)(this.ToString() + " has problem with finding current turn"), (Object)this);
            return false;
        }
        Basic basic = null;
        if (!(bool)(Object)injectedObject && !(bool)(Object)this.targetReference)
        {
            Debug.LogError((object)"[ConditionTurnActorIdentity] Neither Injected Target nor Targetreference set", (Object)this);
            return false;
        }
        // An injected object is not resolved through references, so an injected reference object
        // is compared as itself.
        if ((bool)(Object)injectedObject)
        {
            basic = injectedObject;
        }
        else if ((bool)(Object)this.targetReference)
        {
            basic = this.targetReference;
            // The walk stops at the first non-reference; if that object is not an ICombatant, the
            // final comparison sees null and fails.
            while (!(basic is ICombatant))
            {
                if (!(basic is IObjectReference objectReference))
                    break;
                basic = objectReference.GetReference(sequence);
            }
        }
        if (!(bool)(Object)basic)
        {
            Debug.LogWarning((object)("Condition Turn Actor Identity on " + this.transform.parent.name + " has no target"), (Object)this);
            return false;
        }
        return (object)this.Turn(sequence).Combatant == (object)(basic as ICombatant);
    }
}
