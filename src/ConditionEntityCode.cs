/*
 * Passes when the target's Code contains any of the listed substrings. An empty list never passes,
 * and a target must be supplied.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Serialization;

public class ConditionEntityCode : Condition
{
    [FormerlySerializedAs("moduleCodes")] public List<string> entityCodes = new List<string>();

    public override bool Met(BasicSequence sequence, Basic target = null)
    {
        // Matching is by substring: the entry "ab" matches the code "xaby".
        return entityCodes.Any(x => target.Code.Contains(x));
    }
}
