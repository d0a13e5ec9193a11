/*
 * Exponential value scaling that copies its locked flag, current points and factor to and from a
 * DataObjectValueScalingExponential.
 */
using UnityEngine;

public class ValueScalingExponential : ValueScaling, ISerializable
{
    public float factor;

    public void EstablishFromDataObject(DataObject dataObject)
    {
        // The saved code is not read here; EnemyScalingProperties matches by code before calling
        // this.
        var data = (DataObjectValueScalingExponential)dataObject;

        locked = data.locked;
        currentPoints = data.currentPoints;
        factor = data.factor;
    }

    public DataObject ToDataObject(DataObject dataObject)
    {
        ((DataObjectValueScalingExponential)dataObject).locked = locked;
        ((DataObjectValueScalingExponential)dataObject).currentPoints = currentPoints;
        ((DataObjectValueScalingExponential)dataObject).factor = factor;
        return (DataObjectValueScalingExponential)dataObject;
    }
}
