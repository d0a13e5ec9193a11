/*
 * Adds a jack color to a boon, saves it as the enum's name and reads it back through
 * ExtensionMethods.CurrentFromString.
 */
using UnityEngine;

public class BoonJackColor : Boon, ISerializable
{
    public JackColor color;

    public override void EstablishFromDataObject(DataObject dataObject)
    {
        base.EstablishFromDataObject(dataObject);
        DataObjectBoonJackColor dataObjectBoonJackColor = dataObject as DataObjectBoonJackColor;
        color = ExtensionMethods.CurrentFromString(dataObjectBoonJackColor.color);
    }

    public override DataObject ToDataObject()
    {
        DataObjectBoonJackColor dataObject = new DataObjectBoonJackColor();
        return ToDataObject(dataObject);
    }

    public override DataObject ToDataObject(DataObject dataObject)
    {
        // The base writes the code first; the passed object must be a DataObjectBoonJackColor, or
        // the cast yields null.
        base.ToDataObject(dataObject);
        (dataObject as DataObjectBoonJackColor).color = color.ToString();
        return dataObject;
    }
}
