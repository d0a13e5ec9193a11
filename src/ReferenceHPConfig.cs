/*
 * Follows a chain of object references from targetSource until it reaches an object implementing
 * IHasHPConfig, and returns that holder rather than its HP config. GetProjectedReference steps
 * with GetProjectedReference and GetReference steps with GetReference. Apart from that, the two
 * methods are the same.
 */
using System.Collections.Generic;
using ASL;
using UnityEngine;

public class ReferenceHPConfig : Basic, IObjectReference
{
    public Basic targetSource;

    public Basic GetProjectedReference(AbilityInstruction instruction, BasicSequence sequence)
    {
        var _target = targetSource;
        // Stops on the first IHasHPConfig or on any object that is not an IObjectReference,
        // including null.
        while (!(_target as IHasHPConfig != null))
            if (_target as IObjectReference == null)
                break;
            else
                _target = (_target as IObjectReference).GetProjectedReference(instruction, sequence);

        // Any other end of the walk is logged as an error and yields null.
        if (_target as IHasHPConfig != null) return _target;

        Debug.LogError("" + _target.name + " is not IHasHPConfig");
        return null;
    }

    public Basic GetReference(BasicSequence sequence)
    {
        
        var _target = targetSource;
        while (!(_target as IHasHPConfig != null)) 
            if (_target as IObjectReference == null)
                break;
            else
                _target = (_target as IObjectReference).GetReference(sequence);

        if (_target as IHasHPConfig != null) return _target;

        Debug.LogError("" + _target.name + " is not IHasHPConfig");
        return null;
    }

    public List<Basic> GetTargets(BasicSequence sequence)
    {
        return new List<Basic> { GetReference(sequence) };
    }
}
