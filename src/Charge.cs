/*
 * A component that holds an integer charge in a ValueObject, logs each change to its own
 * SequenceLog, and keeps its GameObject name as "Charge Object N". Instantiate builds a new
 * GameObject with a Charge and a ValueObject, sets the value, and, when given a sequence, parents
 * the object under it and logs that. Duplicate creates a fresh instance with the same value and a
 * copy of the log text. Add sums another charge into this one within given bounds.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class Charge : Basic, IHasLog, IHasValue
{
    [SerializeField] public ValueObject value;

    [SerializeField] protected SequenceLog sequenceLog = new();

    #region Log
    public SequenceLog Log => sequenceLog;
    
    public void LogLine(string newLine, LogType logType = LogType.status)
    {
        Log.Log(newLine, logType);
    }
    #endregion
    
    #region Value
    public void SetValue(int newValue)
    {
        value.Value = newValue;
        LogLine($"Set Value to {newValue}");
        RefreshName();
    }

    public int GetValue()
    {
        return value.GetValue();
    }
    
    public ValuePair ValueRange()
    {
        return new ValuePair(GetValue());
    }
    #endregion
    
    #region Events & Lifecycle
    public override void Start()
    {
        base.Start();
        // The listener keeps the name current even when the value changes without going through
        // SetValue.
        value.valueChanged.AddListener(RefreshName);
        RefreshName();
    }

    public void ResetCharge()
    {
        value.Reset();
        LogLine("Reset Value");
    }

    public void RefreshName()
    {
        name = "Charge Object " + value.GetValue();
    }

    public void Add(Charge incomingCharge, int minValue, int maxValue)
    {
        // Example: current 5, incoming 4, bounds 0..6 gives 6. The incoming charge's own value is
        // left unchanged; only its log gains a line.
        value.Value = Mathf.Clamp(
            value.GetValue() + incomingCharge.GetValue(), 
            minValue, maxValue);
        
        LogLine($"Added Charge {incomingCharge}");
        incomingCharge.LogLine($"Added to charge{this}");
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        value.valueChanged.RemoveListener(RefreshName);
    }

    #endregion
    #region Instantiation & Duplication

    public static Charge Instantiate(BasicSequence sequence, int newValue)
    {
        GameObject chargeObject = new GameObject("Charge Object");
        Charge charge = chargeObject.AddComponent<Charge>();
        // The ValueObject must be attached before SetValue, which writes value.Value and calls
        // RefreshName.
        charge.value = chargeObject.AddComponent<ValueObject>();
        charge.SetValue(newValue);
        
        if (sequence != null)
        {
            chargeObject.transform.SetParent(sequence.transform);
            charge.LogLine($"Instantiated on {sequence.name} with value {newValue}");
        }
        
        return charge;
    }

    public Charge Duplicate(BasicSequence sequence)
    {
        Charge newCharge = Charge.Instantiate(sequence, value.GetValue());
        // The new charge starts from the original's log text. The "Duplication" line below is
        // appended only to the copy.
        newCharge.sequenceLog.log = sequenceLog.log;
        
        newCharge.LogLine("Duplication");

        return newCharge;
    }

    public override string ToString()
    {
        return "Charge " + value.GetValue();
    }
    #endregion
}
