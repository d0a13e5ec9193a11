/*
 * Compares the number of timeline time units until a combatant's upcoming turn against a value,
 * using the chosen numeric mode. The combatant is the injected object when present, and is
 * otherwise resolved from combatantReference, which must be an IObjectReference.
 */
using UnityEngine;

public class ConditionUpcomingTurnDistance : Condition
{
    public Basic combatantReference;
    public NumericCondition mode;
    public ValueObject valueToCompare;

    /// <summary>
    /// For example, an upcoming turn at time 12 with the timeline at 9 gives 3, and biggerThan with
    /// a value of 2 then passes.
    /// </summary>
    public int DistanceOfUpcomingTurn(ICombatant combatant) => combatant.TurnSystem.UpcomingTurn.TimeData.Time() - BasicManager<BattleManager>.instance.timeline.CurrentTime;

    public override bool Met(BasicSequence sequence, Basic injectedObject = null)
    {
        ICombatant combatant = !((Object)injectedObject != (Object)null) ? ((IObjectReference)this.combatantReference).GetReference(sequence) as ICombatant : injectedObject as ICombatant;
        int num = this.DistanceOfUpcomingTurn(combatant);
        if (this.mode == NumericCondition.isEqual)
            return num == this.valueToCompare.GetValue();
        if (this.mode == NumericCondition.isNotEqual)
            return num != this.valueToCompare.GetValue();
        if (this.mode == NumericCondition.biggerThan)
            return num > this.valueToCompare.GetValue();
        return this.mode == NumericCondition.smallerThan && num < this.valueToCompare.GetValue();
    }
}
