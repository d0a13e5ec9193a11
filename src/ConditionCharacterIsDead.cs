/*
 * Reports whether a character is dead by finding an HPConfig. The search starts from the injected
 * object or the serialized hpSource. It follows object references until it reaches an HPConfig or
 * something that holds one.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class ConditionCharacterIsDead : Condition
{
    [SerializeField]
    private Basic hpSource;

    /// <summary>
    /// Holds the last object reached while resolving. It is overwritten on each lookup, so it
    /// carries state between calls.
    /// </summary>
    [SerializeField]
    private Basic _lastTarget;
	
    protected HPConfig GetHPConfig(BasicSequence sequence, Basic injectedObject = null)
    {
        if (injectedObject != null)
        {
            _lastTarget = injectedObject;
        }
        else if (hpSource != null)
        {
            _lastTarget = hpSource;
        }
        else
        {
            return null;
        }

        // Each IObjectReference hop replaces _lastTarget. Any other type stops the loop and goes
        // on to the type checks below.
        while (!(_lastTarget is HPConfig) && !(_lastTarget is IHasHPConfig))
        {
            if (_lastTarget is IObjectReference reference)
            {
                _lastTarget = reference.GetReference(sequence);
            }
            else
            {
                break;
            }
        }

        if (_lastTarget is HPConfig config)
            return config;
		
        if (_lastTarget is IHasHPConfig hasconfig)
            return  hasconfig.HPConfig;
		
        Debug.LogError("[ConditionCharacterIsDead] Illegal target type", this);
        return null;
    }

    public override bool Met(BasicSequence sequence, Basic injectedObject = null)
    {
        var config = GetHPConfig(sequence, injectedObject);

        // A missing config logs an error and fails; it is not counted as dead.
        if (config == null)
        {
            Debug.LogError("[ConditionCharacterIsDead] No target HP Config", this);
            return false;
        }

        return config.IsDead;
	}
	
}
