/*
 * Abstract base for a scalable value: a locked flag and its current points.
 */
using UnityEngine;

public abstract class ValueScaling : Basic
{
    public bool locked;
    public float currentPoints;
}
