/*
 * Supplies modificationConfig's total modification as a new ValueObject placed under the given
 * sequence.
 */
using UnityEngine;

public class ValueReferenceTotalModification : Basic, IValueReference
{
    public ModuleModificationConfig modificationConfig;
    
    public ValueObject GetValue(BasicSequence sequence)
    {
        return ValueObject.Instantiate(sequence, modificationConfig.TotalModification);
    }
}
