/*
 * Walks references from jackReference until reaching a Jack and returns that jack's Module.
 * GetProjectedModule steps with GetProjectedReference and GetModule steps with GetReference, and
 * the public IObjectReference methods just forward to them. Start only logs a missing reference;
 * resolution then logs an illegal target type and returns null.
 */
using System.Collections.Generic;
using ASL;
using UnityEngine;

public class ReferenceModuleFromJack : Basic, IObjectReference
{
    public Basic jackReference;

    public override void Start()
    {
        base.Start();
        if (!jackReference) Debug.LogError("[ReferenceModuleFromJack] No jack reference set", this);
    }

    protected Module GetProjectedModule(AbilityInstruction instruction, BasicSequence sequence)
    {
        var _target = jackReference;
        // Stops on the first Jack or on a non-reference, null included.
        while (!(_target as Jack != null))
            if (_target as IObjectReference == null)
                break;
            else
                _target = (_target as IObjectReference).GetProjectedReference(instruction, sequence);

        var jack = _target as Jack;
        // Any ending other than a Jack is reported as an illegal target type.
        if (jack != null) return jack.Module;
        Debug.LogError("[ReferenceModuleFromJack] Illegal target type", this);
        return null;
    }

    protected Module GetModule(BasicSequence sequence)
    {
         var _target = jackReference;
        while (!(_target as Jack != null))
            if (_target as IObjectReference == null)
                break;
            else
                _target = (_target as IObjectReference).GetReference(sequence);

        var jack = _target as Jack;
        if (jack != null) return jack.Module;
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
