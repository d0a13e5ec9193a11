/*
 * Float timing values for points in a sequence around animation commands, resolution and the
 * sequence's end, and one for before a level completes.
 */
using System;
using UnityEngine;

[Serializable]
public struct TimingSequence
{
    public float beforeAnimationCommandActivation;
    public float afterAnimationCommandActivation;

    public float beforeResolution;


    public float beforeEndOfSequence;
}

[Serializable]
public struct TimingLevel
{
    public float beforeCompletion;
}
