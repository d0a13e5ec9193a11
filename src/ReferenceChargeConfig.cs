/*
 * Resolves a chain of object references down to a GravitonChargeConfig and forwards charge queries
 * to it. GetProjectedChargeConfig walks the chain with GetProjectedReference for previews, and
 * GetChargeConfig walks it with GetReference for actual resolution. Both walks stop at the first
 * object that either is a GravitonChargeConfig or implements IHasChargeConfig. ProjectedCharge,
 * GetCharge and the IObjectReference methods are thin wrappers over these two walks, so chaining
 * through this object yields the charge config itself. Each walk overwrites the serialized _target
 * field, and a successful walk also overwrites _lastChargeConfig.
 */
using System.Collections.Generic;
using ASL;
using UnityEngine;
using UnityEngine.Serialization;

public class ReferenceChargeConfig : Basic, IObjectReference, IChargeReference
{
    [FormerlySerializedAs("targetSource")] public Basic targetReference; //config or other object reference

    /// <summary>
    /// Scratch field for the current step of the walk. It is reset to targetReference on every call
    /// and left at the object where the walk ended, including when resolution fails.
    /// </summary>
    [SerializeField] private Basic _target;
    /// <summary>
    /// Last successfully resolved charge config. It is not cleared when a later resolution fails.
    /// </summary>
    [SerializeField] private GravitonChargeConfig _lastChargeConfig;

    public int ProjectedCharge(AbilityInstruction instruction, BasicSequence sequence)
    {
        // The chain is walked once for the null test and again for the call itself.
        if (GetProjectedChargeConfig(instruction, sequence) != null)
            return GetProjectedChargeConfig(instruction, sequence).ProjectedCharge(instruction, sequence);
        Debug.Log("ReferenceCharge has no charge reference");
        // Falls back to a projected charge of 0 when no config resolves.
        return 0;
    }

    public Charge GetCharge(ChargeReferralMode mode, BasicSequence sequence)
    {
        if (GetChargeConfig(sequence) != null)
            return GetChargeConfig(sequence).GetCharge(mode, sequence);
        return null;
    }


    protected GravitonChargeConfig GetProjectedChargeConfig(AbilityInstruction instruction, BasicSequence sequence)
    {
        _target = targetReference;
        // Follows references until the current object is a charge config or a holder of one. The
        // loop breaks on any object that is not an IObjectReference, and a null _target also fails
        // that cast. Example: ReferenceA resolves to HolderB (IHasChargeConfig), so the walk stops
        // at HolderB after one step.
        while (!(_target as IHasChargeConfig != null || _target as GravitonChargeConfig != null))
            if (_target as IObjectReference == null)
                break;
            else
                _target = (_target as IObjectReference).GetProjectedReference(instruction, sequence);

        // Unity's bool test on the object also treats destroyed objects as null.
        if (!_target)
        {
            Debug.LogError("Target is null", this);
            return null;
        }

        // A direct GravitonChargeConfig is checked before an IHasChargeConfig holder.
        var projectedChargeConfigFromGraviton = _target as GravitonChargeConfig;
        if (projectedChargeConfigFromGraviton != null)
        {
            _lastChargeConfig = projectedChargeConfigFromGraviton;
            return projectedChargeConfigFromGraviton;
        }

        var hasProjectedChargeConfig = _target as IHasChargeConfig;
        if (hasProjectedChargeConfig != null)
        {
            _lastChargeConfig = hasProjectedChargeConfig.ChargeConfig;
            return hasProjectedChargeConfig.ChargeConfig;
        }

        // Reached when the walk stopped at a non-reference object that is neither a config nor a
        // holder.
        Debug.LogError("" + _target.name + " is not IHasCharge");
        return null;
    }

    protected GravitonChargeConfig GetChargeConfig(BasicSequence sequence)
    {
        _target = targetReference;
        // Same walk as in GetProjectedChargeConfig, but each step uses GetReference, so no
        // AbilityInstruction is needed.
        while (!(_target as IHasChargeConfig != null || _target as GravitonChargeConfig != null))
            if (_target as IObjectReference == null)
                break;
            else
                _target = (_target as IObjectReference).GetReference(sequence);

        if (!_target)
        {
            Debug.LogError("Target is null", this);
            return null;
        }

        var chargeConfigFromGraviton = _target as GravitonChargeConfig;
        if (chargeConfigFromGraviton != null)
        {
            _lastChargeConfig = chargeConfigFromGraviton;
            return chargeConfigFromGraviton;
        }

        var hasChargeConfig = _target as IHasChargeConfig;
        if (hasChargeConfig != null)
        {
            _lastChargeConfig = hasChargeConfig.ChargeConfig;
            return hasChargeConfig.ChargeConfig;
        }

        Debug.LogError("" + _target + " is not IHasCharge", this);
        return null;
    }

    public Basic GetProjectedReference(AbilityInstruction instruction, BasicSequence sequence)
    {
        return GetProjectedChargeConfig(instruction, sequence);
    }

    public Basic GetReference(BasicSequence sequence)
    {
        return GetChargeConfig(sequence);
    }

    public List<Basic> GetTargets(BasicSequence sequence)
    {
        // Single-element list that may hold null when resolution fails.
        return new List<Basic> { GetReference(sequence) };
    }
}
