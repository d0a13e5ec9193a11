/*
 * Shows the short name of the object the linked BasicVisual represents, taken from
 * IHasShortName.ShortName(). If that object also implements IHasDynamicStrings, Start adds
 * RefreshDisplayText as a listener on DynamicPropertiesChanged and OnDestroy removes it. The text
 * therefore follows changes only while this component lives.
 */
using System;
using FMODUnity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

public class LocalizedDisplaySpecificityEntityShortName : LocalizedDisplaySpecificity, ISubordinateUI
{
    [FormerlySerializedAs("superordinateRepresentation")] 
    [SerializeField] private BasicVisual _superordinateRepresentation;
    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
    /// <summary>
    /// Cast each time it is read. It is null when the represented object lacks IHasShortName, and
    /// GrabLocalizedString needs it to be set.
    /// </summary>
    private IHasShortName IHasShortName => RepresentedObject as IHasShortName;

    public override void Start()
    {
        base.Start();
        if (IHasShortName is IHasDynamicStrings hasDynamicStrings)
        {
            hasDynamicStrings.DynamicPropertiesChanged.AddListener(_localizedDisplay.RefreshDisplayText);
        }
    }

    public override string GrabLocalizedString()
    {
        return IHasShortName.ShortName();
    }
    public override void OnDestroy()
    {
        base.OnDestroy();
        if (IHasShortName is IHasDynamicStrings hasDynamicStrings)
        {
            hasDynamicStrings.DynamicPropertiesChanged.RemoveListener(_localizedDisplay.RefreshDisplayText);
        }
    }
}
