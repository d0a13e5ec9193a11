/*
 * Enemy scaling settings that load the base power and, matched by code, the state of each
 * exponential scalable value from a DataObjectEnemyScaling.
 */
using System.Linq;
using UnityEngine;

public class EnemyScalingProperties : BasicScalingProperties, ISerializable
{
    public void EstablishFromDataObject(DataObject dataObject)
    {
        var data = (DataObjectEnemyScaling)dataObject;

        basePower = data.basePower;

        foreach (var valueScalingData in data.scalableValuesExponential)
        {
            // Saved codes with no matching value are skipped. A match that is not a
            // ValueScalingExponential throws on the cast.
            if (ScalableValues().Any(x => x.Code == valueScalingData.code))
                (((ValueScalingExponential)ScalableValues().Find(x => x.Code == valueScalingData.code))).EstablishFromDataObject(valueScalingData);
        }
    }

    public DataObject ToDataObject(DataObject dataObject)
    {
        ((DataObjectEnemyScaling)dataObject).basePower = basePower;
        return (DataObjectEnemyScaling)dataObject;
    }
}
