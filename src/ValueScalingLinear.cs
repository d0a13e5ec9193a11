/*
 * A ValueScaling with a points-per-level amount that defaults to 0.
 */
using UnityEngine;

public class ValueScalingLinear : ValueScaling
{
    public float pointsPerLevel = 0;
}
