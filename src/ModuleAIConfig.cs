/*
 * Serves a serialized yes/no answer to whether the owner receiving positive charge benefits this
 * module; subclasses may compute it instead.
 */
using UnityEngine;
using UnityEngine.Events;

public class ModuleAIConfig : BasicConfig 
{
    [SerializeField]
    protected bool benefitsFromOwnerReceivingPositiveCharge = false;

    public Module Module
    {
        get { return Entity as Module; }
    }

    public virtual bool BenefitsFromOwnerReceivingPositiveCharge() {
        return benefitsFromOwnerReceivingPositiveCharge;
    }
}
