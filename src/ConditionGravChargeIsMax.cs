/*
 * Reports whether a GravitonChargeConfig is at maximum charge, taking the config from an injected
 * object first and otherwise from iHasChargeConfigSource. Both paths accept either the config
 * itself or an IHasChargeConfig holder whose ChargeConfig is read.
 */
using UnityEngine;

public class ConditionGravChargeIsMax : Condition
{
    public Basic iHasChargeConfigSource;

    /// <summary>
    /// The checks run in order: a direct config is returned as is, a reference is dereferenced
    /// exactly once, and a holder is returned unchanged; anything else yields null.
    /// </summary>
    public Basic GetReference(BasicSequence sequence)
    {
        if (iHasChargeConfigSource is GravitonChargeConfig)
        {
            return iHasChargeConfigSource;
        }
        else if (iHasChargeConfigSource is IObjectReference)
        {
            return (iHasChargeConfigSource as IObjectReference).GetReference(sequence);
        } else if (iHasChargeConfigSource is IHasChargeConfig)
        {
            return (iHasChargeConfigSource as IHasChargeConfig) as Basic;
        }

        return null;
    }

    public override bool Met(BasicSequence sequence, Basic injectedObject = null)
    {
        GravitonChargeConfig target_config = null;

        if (injectedObject)
        {
            if (injectedObject is GravitonChargeConfig)
                target_config = injectedObject as GravitonChargeConfig;
            else if (injectedObject is IHasChargeConfig)
                target_config = (injectedObject as IHasChargeConfig).ChargeConfig;
            else
            {
                Debug.LogError("[ConditionGravChargeIsMax] Illegal injected target type", this);
                return false;
            }
        } else
        {
            // GetReference runs anew for each test here, so a reference is dereferenced up to
            // twice; a null result fails both tests and is logged as illegal.
            if (GetReference(sequence) is GravitonChargeConfig)
                target_config = GetReference(sequence) as GravitonChargeConfig;
            else if (GetReference(sequence) is IHasChargeConfig)
                target_config = (GetReference(sequence) as IHasChargeConfig).ChargeConfig;
            else
            {
                Debug.LogError("[ConditionGravChargeIsMax] Illegal referenced target type", this);
                return false;
            }
        }

        if (!target_config)
        {
            Debug.LogWarning("[ConditionGravChargeIsMax] No target charge config", this);
            return false;
        }

        return target_config.IsAtMaxCharge;
    }
}
