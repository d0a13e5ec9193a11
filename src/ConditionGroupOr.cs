using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Condition group which combines other conditions with a logical <c>OR</c>
/// </summary>
public class ConditionGroupOr : Condition
{
    /// <summary>
    /// Any stops at the first true member; an empty list gives false.
    /// </summary>
    public override bool Met(BasicSequence sequence, Basic injectedObject = null)
    {
        return conditions.Any(c => c.Met(sequence, injectedObject));
    }

    public List<Condition> conditions = new List<Condition>();
}
