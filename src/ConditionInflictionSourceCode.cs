/*
 * Matches inflictions whose acting combatant uses the configured CombatantConfiguration; the
 * target parameter is ignored.
 */
using TimeLoop;
using UnityEngine;

public class ConditionInflictionSourceCode : Condition
{
    [SerializeField] private EntityConfiguration _combatantConfiguration;

    public void OnValidate()
    {
        if (_combatantConfiguration == null)
        {
            Debug.LogWarning("_combatantConfiguration not set", this);
        }
        
    }
    
    public override bool Met(BasicSequence sequence, Basic target = null)
    {
        InflictionSequence inflictionSequence = sequence as InflictionSequence;

        // Combatant created inflictions
        if (inflictionSequence != null && inflictionSequence.Action)
        {
            if (inflictionSequence.Action.Combatant == null)
            {
                return false;
            }

            // The field is typed as the wider EntityConfiguration, so only a
            // CombatantConfiguration can match. Any other entity configuration falls through to
            // false, as do sequences without an Action.
            if (_combatantConfiguration is CombatantConfiguration combatantConfiguration)
            {
                return inflictionSequence.Action.Combatant.CombatantConfiguration == combatantConfiguration;
            }
        }

        return false;
    }
}
