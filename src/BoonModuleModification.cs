/*
 * Carries a value modification for a module and saves it as a nested DataObjectValue.
 */
using UnityEngine;

public class BoonModuleModification : Boon
{
    public ValueObject modification;

    public override void EstablishFromDataObject(DataObject dataObject)
    {
        base.EstablishFromDataObject(dataObject);
        DataObjectBoonModuleModification dataObjectBoonModuleModification = dataObject as DataObjectBoonModuleModification;

        // When no value was saved, the modification keeps the value it already has.
        if (dataObjectBoonModuleModification.modificationValue != null)
        {
            modification.EstablishFromDataObject(dataObjectBoonModuleModification.modificationValue);
        }
    }

    public override DataObject ToDataObject()
    {
        DataObjectBoonModuleModification dataObject = new DataObjectBoonModuleModification();
        return ToDataObject(dataObject);
    }

    public override DataObject ToDataObject(DataObject dataObject)
    {
        // After the base stores the code, the modification is written into a new DataObjectValue.
        base.ToDataObject(dataObject);
        (dataObject as DataObjectBoonModuleModification).modificationValue = modification.ToDataObject(new DataObjectValue()) as DataObjectValue;
        return dataObject;
    }
}
