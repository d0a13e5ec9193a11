/*
 * Shows the name of the object the linked BasicVisual represents, returning IHasName.Name() as the
 * display string. If that object also implements IHasDynamicStrings, Start hooks its
 * DynamicPropertiesChanged event to the display's RefreshDisplayText, so a changed name is
 * redrawn. OnDestroy removes the same listener.
 */
using System;
using FMODUnity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

public class LocalizedDisplaySpecificityEntityName : LocalizedDisplaySpecificity, ISubordinateUI
{
    [FormerlySerializedAs("superordinateRepresentation")] 
    [SerializeField] private BasicVisual _superordinateRepresentation;
    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;

    /// <summary>
    /// Re-evaluated on every call. It yields null when the represented object does not implement
    /// IHasName.
    /// </summary>
    public IHasName IHasName() => RepresentedObject as IHasName;

    public override void Start()
    {
        base.Start();
        if (IHasName() is IHasDynamicStrings hasDynamicStrings)
        {
            hasDynamicStrings.DynamicPropertiesChanged.AddListener(_localizedDisplay.RefreshDisplayText);
        }
    }

    public override string GrabLocalizedString()
    {
        return IHasName().Name();
    }
    public override void OnDestroy()
    {
        base.OnDestroy();
        if (IHasName() is IHasDynamicStrings hasDynamicStrings)
        {
            hasDynamicStrings.DynamicPropertiesChanged.RemoveListener(_localizedDisplay.RefreshDisplayText);
        }
    }
}
