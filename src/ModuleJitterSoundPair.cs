/*
 * Pairs a module jitter configuration with an FMOD sound emitter.
 */
using System;
using FMODUnity;

[Serializable]
public struct ModuleJitterSoundPair
{
    public ModuleJitterConfig JitterConfig;
    public StudioEventEmitter SoundEmitter;
}
