/*
 * Pairs a string code with an FMOD Studio event emitter.
 */
using System;
using FMODUnity;

[Serializable]
public struct FMODEventCodePair
{
    public string code;
    public StudioEventEmitter fmodEvent;
}
