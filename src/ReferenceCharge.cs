/*
 * Supplies a charge to the sequence element that queries it, by following _chargeOrValueReference
 * through object references until it reaches a charge or value reference. ProjectedCharge walks
 * the chain with projected references and returns a number. GetCharge walks it with GetReference
 * and returns a Charge, converting a value reference's value with the requested mode. Most
 * outcomes are also written to the querying sequence's log.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// This class is used to provide a charge reference to the invoking sequence element.
/// This class is currently fairly simple, but is very generic and allows anything with a QuantityReference to provide a charge back to the sequence.
/// </summary>
public class ReferenceCharge : Basic, IChargeReference{
    /// <summary>
    /// FormerlySerializedAs keeps data saved under targetSource loading into this field.
    /// </summary>
    [FormerlySerializedAs("targetSource")]
    [SerializeField]
    private Basic _chargeOrValueReference = default;

    public int ProjectedCharge(AbilityInstruction instruction, BasicSequence sequence) {
        Basic nextReference = this._chargeOrValueReference;
        // Each hop uses GetProjectedReference with the instruction. The walk stops at the first
        // charge or value reference, or at anything that is not an object reference, including
        // null.
        while(!(nextReference is IChargeReference) && !(nextReference is IValueReference) && nextReference is IObjectReference objectReference) {
            nextReference = objectReference.GetProjectedReference(instruction, sequence);
        }

        // Reached when the field is empty or a hop returned nothing.
        if (!nextReference) {
            Debug.LogError(this.name + " _chargeOrValueReference is null");
            sequence.LogLine(this.name + " _chargeOrValueReference is null", LogType.error);
            return 0;
        }

        // A charge reference takes precedence when an object is also a value reference.
        if (nextReference is IChargeReference chargeReference) {
            sequence.LogLine(this.name + " returns " + nextReference.name, LogType.status);
            // The projected charge is read so projecting never consumes the referenced charge.
            return chargeReference.ProjectedCharge(instruction, sequence);
        }
        
        if (nextReference is IValueReference valueReference) {
            sequence.LogLine(this.name + " returns " + nextReference.name, LogType.status);
            // A value reference supplies its current Value as the projection.
            return valueReference.GetValue(sequence).Value;
        }

        Debug.LogError(nextReference.name + " does not reference charge or value") ;
        sequence.LogLine(nextReference.name + " does not reference charge or value", LogType.error);
        return 0;

    }

    public Charge GetCharge(ChargeReferralMode mode, BasicSequence sequence) {
        Basic nextReference = this._chargeOrValueReference;
        // This is the same walk as in ProjectedCharge, but each hop uses GetReference, which takes
        // no instruction.
        while(!(nextReference is IChargeReference) && !(nextReference is IValueReference) && nextReference is IObjectReference objectReference) {
            nextReference = objectReference.GetReference(sequence);
        }
        // Unlike the projected path, this case is logged only to the console and not to the
        // sequence.
        if (!nextReference) {
            Debug.LogError(this.name + " _chargeOrValueReference is null");
            return null;
        }

        if (nextReference is IChargeReference chargeReference) {
            sequence.LogLine(this.name + " returns " + nextReference.name, LogType.status);
            return chargeReference.GetCharge(mode, sequence);
        }

        if (nextReference is IValueReference valueReference) {
            sequence.LogLine(this.name + " returns " + nextReference.name, LogType.status);
            // The value is converted into a Charge using the requested referral mode.
            return valueReference.GetValue(sequence).GetCharge(mode, sequence);
        }

        // Reached when the walk ends on an object that implements none of the three interfaces.
        Debug.LogError(nextReference.name + " does not reference charge or value") ;
        sequence.LogLine(nextReference.name + " does not reference charge or value", LogType.error);
        return null;
    }
}
