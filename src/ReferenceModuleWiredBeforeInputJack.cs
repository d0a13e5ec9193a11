/*
 * Walks references from inputJackReference to a Jack, follows the wire plugged into that jack, and
 * returns the Module of the jack that Wire.Other gives for it. GetProjectedModule steps with
 * GetProjectedReference and GetModule steps with GetReference. Log messages carry the
 * ReferenceModuleFromJack tag, so console output from this class and from that one looks alike.
 */
using System.Collections.Generic;
using ASL;
using UnityEngine;

public class ReferenceModuleWiredBeforeInputJack : Basic, IObjectReference
{
    public Basic inputJackReference;

    public override void Start()
    {
        base.Start();
        if (!inputJackReference) Debug.LogError("[ReferenceModuleFromJack] No jack reference set", this);
    }

    protected Module GetProjectedModule(AbilityInstruction instruction, BasicSequence sequence)
    {
        Basic _target = inputJackReference;
        // Uses is-checks, so the loop ends on a Jack or on anything that is not an
        // IObjectReference, null included.
        while (!(_target is Jack))
            if (!(_target is IObjectReference))
                break;
            else
                _target = (_target as IObjectReference).GetProjectedReference(instruction, sequence);

        var jack = _target as Jack;
        // Requires a wire on the jack. An unwired jack or a walk that ended without a Jack falls
        // through to the error.
        if (jack && jack.pluggingConfig.Wire != null) return jack.pluggingConfig.Wire.Other(jack).Module;
        Debug.LogError("[ReferenceModuleFromJack] Illegal target type", this);
        return null;
    }

    protected Module GetModule(BasicSequence sequence)
    {
        Basic _target = inputJackReference;
        while (!(_target is Jack))
            if (!(_target is IObjectReference))
                break;
            else
                _target = (_target as IObjectReference).GetReference(sequence);

        var jack = _target as Jack;
        if (jack && jack.pluggingConfig.Wire != null) return jack.pluggingConfig.Wire.Other(jack).Module;
        Debug.LogError("[ReferenceModuleFromJack] Illegal target type", this);
        return null;
    }

    public Basic GetProjectedReference(AbilityInstruction instruction, BasicSequence sequence)
    {
        return GetProjectedModule(instruction, sequence);
    }

    public Basic GetReference(BasicSequence sequence)
    {
        return GetModule(sequence);
    }

    public List<Basic> GetTargets(BasicSequence sequence)
    {
        // May contain a single null.
        return new List<Basic> { GetReference(sequence) };
    }
}
