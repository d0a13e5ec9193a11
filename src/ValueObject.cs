/*
 * An integer value held as a component that can serve as a charge reference and be converted to
 * and from a DataObjectValue. Writes through the Value property raise valueChanged; writes to the
 * field do not.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

[Serializable]
public class ValueObject : Basic, ISerializable, IChargeReference
{
    [SerializeField] protected int value;
    public UnityEvent valueChanged = new UnityEvent();
    /// <summary>
    /// Every set invokes valueChanged, even when the new value equals the old one.
    /// </summary>
    public int Value
    {
        get { return value; }
        set
        {
            this.value = value;
            valueChanged.Invoke();
        }
    }

    public virtual int GetValue() { return value; }
    public void Abs()
    {
        GetValue();
        Value = Mathf.Abs(GetValue());
    }
    public void Reset()
    {
        Value = 0;
    }
    public void Invert()
    {
        GetValue();
        Value *= -1;
    }
    public override string ToString()
    {
        return GetValue().ToString();
    }

    public int ProjectedCharge(AbilityInstruction instruction = null, BasicSequence sequence = null)
    {
        return GetValue();
    }

    /// <summary>
    /// The mode is not used; the charge is always created from Value under the given sequence.
    /// </summary>
    public Charge GetCharge(ChargeReferralMode mode, BasicSequence sequence)
    {
        return Charge.Instantiate(sequence, Value);
    }

    /// <summary>
    /// Creates a new GameObject named Value under the sequence's transform, so sequence must not be
    /// null; the valueChanged raised by this first set has no listeners yet.
    /// </summary>
    public static ValueObject Instantiate(BasicSequence sequence, int value)
    {
        GameObject valueObject = new GameObject("Value");
        valueObject.transform.SetParent(sequence.transform);
        ValueObject result = valueObject.AddComponent<ValueObject>();
        result.Value = value;
        return result;
    }

    /// <summary>
    /// Writes the field, not the property, so valueChanged is not raised; a data object of any
    /// other type leaves the value unchanged.
    /// </summary>
    public void EstablishFromDataObject(DataObject dataObject)
    {
        if (dataObject is DataObjectValue dataValue) {
            value = dataValue.value;
        }
    }

    /// <summary>
    /// Expects a DataObjectValue; for any other type the as cast yields null and the assignment
    /// throws a NullReferenceException.
    /// </summary>
    public DataObject ToDataObject(DataObject dataObject)
    {
        (dataObject as DataObjectValue).value = Value;
        return dataObject as DataObjectValue;
    }
}
