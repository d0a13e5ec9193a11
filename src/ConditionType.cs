/*
 * Passes when the target's exact runtime type, not a subclass, matches the type named by
 * typeString.
 */
using System;

public class ConditionType : Condition
{
    public string typeString;

    public override bool Met(BasicSequence sequence, Basic target = null)
    {
        Type type = Type.GetType(this.typeString);
        return ((object)target).GetType().Equals(type);
    }
}
