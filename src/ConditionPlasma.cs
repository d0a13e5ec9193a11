/*
 * Compares the economy manager's current plasma against a configured value using the chosen
 * numeric mode; an unrecognized mode yields false.
 */
using TimeLoop;
using UnityEngine;

public class ConditionPlasma : Condition
{
    public NumericCondition mode;
    public ValueObject value;

    public override bool Met(BasicSequence sequence, Basic injectedObject = null)
    {
        // Read from the shared EconomyManager instance, so the result reflects plasma at the
        // moment Met runs.
        int plasma = BasicManager<EconomyManager>.instance.Plasma;

        if (mode == NumericCondition.isEqual)
         {
            return plasma == value.GetValue();
         }

         if (mode == NumericCondition.isNotEqual)
         {
            return plasma != value.GetValue();
         }

         if (mode == NumericCondition.biggerThan)
         {
            return plasma > value.GetValue();
         }

         if (mode == NumericCondition.smallerThan)
         {
            return plasma < value.GetValue();
         }

         return false;
    }
}
