/*
 * Exposes the TotalModification of a serialized ModuleModificationConfig in three forms: a
 * projected charge, a new Charge and a new ValueObject. The mode, instruction and sequence
 * arguments never change the number. The sequence is only passed on to Instantiate.
 */
using ASL;
using UnityEngine;

public class ReferenceModificationTotal : Basic, IChargeReference, IValueReference
{
    [SerializeField]
    private ModuleModificationConfig _moduleModificationConfig;

    public int ProjectedCharge(AbilityInstruction instruction, BasicSequence sequence)
    {
        return _moduleModificationConfig.TotalModification;
    }

    public Charge GetCharge(ChargeReferralMode mode, BasicSequence sequence)
    {
        return Charge.Instantiate(sequence, _moduleModificationConfig.TotalModification);
    }

    public ValueObject GetValue(BasicSequence sequence)
    {
        return ValueObject.Instantiate(sequence, _moduleModificationConfig.TotalModification);
    }
}
