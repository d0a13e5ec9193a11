/*
 * Narrows the transformation to inflictions whose source action's combatant uses the volcano
 * natural disaster configuration assigned in the inspector.
 */
using UnityEngine;

public class BoonInflictionTransformationVolcanoDamageToMight : BoonInflictionTransformation
{
    [SerializeField]
    private NaturalDisasterConfiguration _volcanoConfiguration;

    /// <summary>
    /// Warns in the editor when the volcano configuration is left unset.
    /// </summary>
    public void OnValidate()
    {
        if (_volcanoConfiguration == null)
        {
            Debug.LogWarning("Volcano configuration is not set", this);
        }
    }

    public override bool MatchesType(InflictionCharge incomingInfliction)
    {
        if (base.MatchesType(incomingInfliction))
        {
            // Inflictions without a source or action, or whose combatant configuration is not a
            // natural disaster, fall through to false.
            if (incomingInfliction.inflictionSource && incomingInfliction.inflictionSource.Action)
            {
                NaturalDisasterConfiguration naturalDisasterConfiguration = incomingInfliction.inflictionSource.Action.Combatant.CombatantConfiguration as NaturalDisasterConfiguration;
                if (naturalDisasterConfiguration != null)
                {
                    return naturalDisasterConfiguration == _volcanoConfiguration;
                }
		    }
        }

        return false;
    }
}
