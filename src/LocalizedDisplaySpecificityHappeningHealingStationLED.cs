/*
 * Narrows the station LED key for healing stations by ignoring whether a module is placed.
 * readyToUse gives happening-led-ready and hasBeenUsed gives happening-led-goodbye. It keeps the
 * event subscriptions of LocalizedDisplaySpecificityHappeningStationLED.
 */
using System;
using FMODUnity;
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;

public class LocalizedDisplaySpecificityHappeningHealingStationLED : LocalizedDisplaySpecificityHappeningStationLED
{
    public override string SpecificLocalizedStringID
    {
        get
        {
            if (Station.Status == HappeningStationStatus.readyToUse)
            {
                return "happening-led-ready";   
            }
            if (Station.Status == HappeningStationStatus.inUse)
            {
                return "happening-led-inuse";   
            }
            if (Station.Status == HappeningStationStatus.hasBeenUsed)
            {
                return "happening-led-goodbye";   
            }
            // Any other status shows ui-error.
            return "ui-error";
        }
    }
}
