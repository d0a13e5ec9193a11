/*
 * Base for boons: it keeps the carrier object, an optional sound config, lifecycle hooks for
 * subclasses, and saving and loading of its code.
 */
using UnityEngine;

public class Boon : Basic, ISerializable, IHasFMODSound
{
    public Basic carrier;
    /// <summary>
    /// Returns null when the carrier does not implement IHasBoon.
    /// </summary>
    public IHasBoon Carrier()
    {
        return carrier as IHasBoon;
    }
    
    [SerializeField]
    private FMODSoundConfig fMODSoundConfig;
    public FMODSoundConfig SoundConfig => fMODSoundConfig;

    public override void Start()
    {
        base.Start();

        // Runs the attachment hook once on start so subclasses can react to their initial carrier.
        OnAttachmentChanged();
    }

    public virtual void OnGeneration()
    {
        
    }
    
    public virtual void OnAttachmentChanged()
    {
        
    }

    public virtual void OnRemoval()
    {

    }

    public virtual void EstablishFromDataObject(DataObject dataObject)
    {
        DataObjectBoon castDataObject = dataObject as DataObjectBoon;
        Code = castDataObject.code;
    }
    /// <summary>
    /// Subclasses override this to create their own data object type and then route it through the
    /// overload below.
    /// </summary>
    public virtual DataObject ToDataObject()
    {
        DataObjectBoon dataObject = new DataObjectBoon();
        return ToDataObject(dataObject);
    }

    /// <summary>
    /// The base writes the code; subclasses call it and then write their own fields into the same
    /// object.
    /// </summary>
    public virtual DataObject ToDataObject(DataObject dataObject)
    {
        DataObjectBoon castDataObject = dataObject as DataObjectBoon;
        if (castDataObject != null)
            castDataObject.code = Code;
        return dataObject;
    }
}
