/*
 * Passes when the injected target is an ICombatant whose CombatantConfiguration is one of the
 * listed configurations.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ConditionCharacterConfiguration : Condition
{
    [SerializeField]
    public List<CharacterConfiguration> _characterConfigurations = new List<CharacterConfiguration>();

    public override bool Met(BasicSequence sequence, Basic target = null)
    {
        // A target that is not an ICombatant, or an empty list, makes every test false.
        return _characterConfigurations.Any(x => (target as ICombatant) is { } combatant && combatant.CombatantConfiguration == x);
    }
}
