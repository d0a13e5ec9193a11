/*
 * Chooses the localization key for a happening station's LED from the station's status and whether
 * a module sits in it. OnEnable subscribes RefreshDisplayText to the happening's statusChanged
 * event and to the module rack's moduleCompositionChanged event, so the key is re-read whenever
 * either changes. OnDisable removes both listeners. Subclasses can override the key and keep these
 * subscriptions.
 */
using System;
using FMODUnity;
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;

public class LocalizedDisplaySpecificityHappeningStationLED : LocalizedDisplaySpecificity
{
    public HappeningStationPhysicalUserInterface userInterface;
    public HappeningSpecificityModuleStation Station => userInterface.Station;

    protected void OnEnable()
    {
        Station.happening.statusChanged.AddListener(_localizedDisplay.RefreshDisplayText);
        Station.ModuleRack.moduleCompositionChanged.AddListener(_localizedDisplay.RefreshDisplayText);
    }

    /// <summary>
    /// Read on every refresh. Example: when the status is hasBeenUsed and a module is still placed,
    /// the key is happening-led-takemodule. Once the module is taken out, the rack event triggers a
    /// refresh and the key becomes happening-led-goodbye.
    /// </summary>
    public override string SpecificLocalizedStringID
    {
        get
        {
            if (Station.Status == HappeningStationStatus.readyToUse && !Station.IsModulePlaced())
            {
                return "happening-led-placemodule";
            }
            if (Station.Status == HappeningStationStatus.readyToUse && Station.IsModulePlaced())
            {
                return "happening-led-ready";
            }
            if (Station.Status == HappeningStationStatus.inUse)
            {
                return "happening-led-inuse";
            }
            if (Station.Status == HappeningStationStatus.hasBeenUsed && Station.IsModulePlaced())
            {
                return "happening-led-takemodule";
            }
            if (Station.Status == HappeningStationStatus.hasBeenUsed && !Station.IsModulePlaced())
            {
                return "happening-led-goodbye";
            }
            return "ui-error";
        }
    }

    protected void OnDisable()
    {
        Station.happening.statusChanged.RemoveListener(_localizedDisplay.RefreshDisplayText);
        Station.ModuleRack.moduleCompositionChanged.RemoveListener(_localizedDisplay.RefreshDisplayText);
    }
}
