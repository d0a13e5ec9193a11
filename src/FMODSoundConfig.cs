/*
 * Maps string codes to FMOD StudioEventEmitter components and plays or stops them by code. Each
 * lookup takes the first matching entry, so later duplicates are ignored. An unknown code gives
 * null or does nothing. Play and Stop act only when the emitter exists, is enabled and its own
 * GameObject is activeSelf, which ignores whether the parents are active.
 */
using System.Collections.Generic;
using System.Linq;

using FMODUnity;
using UnityEngine;

public class FMODSoundConfig : Basic
{
    [HideInInspector] public Basic entity; 

    [SerializeField] public List<FMODEventCodePair> eventList = new List<FMODEventCodePair>();

    public FMODUnity.StudioEventEmitter GetFMODEvent(string code)
    {
        if (!eventList.Any(x => x.code == code))
            return null;

        return eventList.First(x => x.code == code).fmodEvent;
    }

    public void Play(string code)
    {
        if (!eventList.Any(x => x.code == code))
            return;

        StudioEventEmitter fMODEvent = eventList.First(x => x.code == code).fmodEvent;
        if (fMODEvent && fMODEvent.gameObject.activeSelf && fMODEvent.enabled)
            fMODEvent.Play();
    }

    public void Stop(string code)
    {
        if (!eventList.Any(x => x.code == code))
            return;

        StudioEventEmitter fMODEvent = eventList.First(x => x.code == code).fmodEvent;
        if (fMODEvent && fMODEvent.gameObject.activeSelf && fMODEvent.enabled)
            fMODEvent.Stop();
    }
}
