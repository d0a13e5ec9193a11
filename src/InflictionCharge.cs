/*
 * An infliction carrying charge, either as a real Charge object or as a projected integer, plus
 * its type and flags to skip transformations and amplification or resistance. Every setter calls
 * RefreshName, so the asset name always shows the latest charge and type.
 */
using System;
using UnityEngine;

[Serializable]
public class InflictionCharge : Infliction
{
    [SerializeField] protected Charge _charge;

    [SerializeField] protected int _projectedCharge;

    [SerializeField] protected InflictionChargeType _inflictionChargeType;

    public bool ignoreTransformations;

    public bool ignoreAmplificationAndResistance;
    
    #region Charge
    public Charge Charge
    {
        get => _charge;
        set
        { 
            _charge = value;
            RefreshName();
        }
    }

    public int ProjectedCharge
    {
        get => _projectedCharge;
        set
        {
            _projectedCharge = value;
            RefreshName();
        }
    }

    public InflictionChargeType Type
    {
        get => _inflictionChargeType;
        set
        {
            _inflictionChargeType = value;
            RefreshName();
        }
    }
    #endregion

    #region Refresh Name
    public override void RefreshName()
    {
        name = "Infliction ";
        // A real Charge takes precedence. Example: no Charge, projected 3, type T gives
        // "Infliction 3 T".
        if (Charge)
        {
            name += Charge.GetValue();
        }
        else
        {
            name += ProjectedCharge;
        }

        name += " " + Type;
    }
    #endregion
}
