/*
 * Answers yes only while the module's total modification, base value plus boon bonuses, is greater
 * than 1.
 */
using UnityEngine;
using UnityEngine.Events;

public class ModuleAIConfigGravCollectorPos : ModuleAIConfig 
{
    public override bool BenefitsFromOwnerReceivingPositiveCharge() {
        return Module.modificationConfig.TotalModification > 1;
    }
}
