/*
 * Passes when the injected object, or else the object resolved from iHasChargeConfigSource by the
 * same rules as ConditionGravChargeIsMax, is a GravitonChargeConfig or an IHasChargeConfig.
 */
using UnityEngine;

public class ConditionHasChargeConfig : Condition
{
    public Basic iHasChargeConfigSource;
    public Basic GetReference(BasicSequence sequence)
    {
        if (iHasChargeConfigSource is GravitonChargeConfig)
        {
            return iHasChargeConfigSource;
        }
        else if (iHasChargeConfigSource is IObjectReference)
        {
            return (iHasChargeConfigSource as IObjectReference).GetReference(sequence);
        }
        else if (iHasChargeConfigSource is IHasChargeConfig)
        {
            return (iHasChargeConfigSource as IHasChargeConfig) as Basic;
        }

        return null;
    }

    public override bool Met(BasicSequence sequence, Basic injectedObject = null)
    {
        // Only the type is tested, so a holder whose ChargeConfig is null still passes.
        if (injectedObject)
        {
            if (injectedObject is GravitonChargeConfig)
                return true;
            else if (injectedObject is IHasChargeConfig)
                return true;
        }
        else
        {
            if (GetReference(sequence) is GravitonChargeConfig)
                return true;
            else if (GetReference(sequence) is IHasChargeConfig)
                return true;
        }

        // Also reached when the resolved reference is null or of another type.
        return false;
    }
}
