/*
 * Obsolete pairing of a clip with a description and a volume that defaults to 1.
 */
using System;
using UnityEngine;

[Serializable]
[Obsolete("Use FMODSoundConfig instead")]
public class SoundTuple
{
    public string description;
    public AudioClip clip;

    public float volume = 1;
}
