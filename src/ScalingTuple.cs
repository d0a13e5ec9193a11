/*
 * Plain serializable pair linking a saved exponential scaling to the saved value it scales.
 */
using UnityEngine;

[System.Serializable]
public class ScalingTuple
{
    public DataObjectValueScalingExponential scalingData;
    public DataObjectValue scalableValue;

    public ScalingTuple(DataObjectValueScalingExponential scalingData, DataObjectValue scalableValue)
    {
        this.scalingData = scalingData;
        this.scalableValue = scalableValue;
    }
}
