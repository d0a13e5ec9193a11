/*
 * Abstract config with a base power and serialized value scalings, exposed through an overridable
 * accessor.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class BasicScalingProperties : BasicConfig
{
    public float basePower;

    [SerializeField]
    protected List<ValueScaling> scalableValues = new List<ValueScaling>();
    public virtual List<ValueScaling> ScalableValues()
    {
        return scalableValues;
    }
}
