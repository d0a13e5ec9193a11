using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Condition group which combines other conditions with a logical <c>AND</c>
/// </summary>
public class ConditionGroupAnd : Condition
{
    /// <summary>
    /// All stops at the first false member, so later members are not evaluated; an empty list gives
    /// true.
    /// </summary>
    public override bool Met(BasicSequence sequence, Basic injectedObject = null)
    {
        return conditions.All(c => c.Met(sequence, injectedObject)  );
    }

    public List<Condition> conditions = new List<Condition>();
}
