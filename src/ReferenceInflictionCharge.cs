/*
 * Resolves to an InflictionSequenceCharge. When targetReference is set, it walks references from
 * there; when it is unset, it tests the passed-in sequence itself. A success is written to the
 * sequence's log as a status line, and failures go to the Unity console. Both public methods share
 * this logic and differ only in whether links are followed with GetProjectedReference or
 * GetReference.
 */
using System.Collections.Generic;
using ASL;

public class ReferenceInflictionCharge : Basic, IObjectReference
{
    public Basic targetReference;

    public Basic GetProjectedReference(AbilityInstruction instruction, BasicSequence sequence)
    {
        Basic _target = null;
        // An unset targetReference means the current sequence itself is expected to be the charge.
        if (targetReference != null)
        {
            _target = targetReference;
            // The walk ends on the first InflictionSequenceCharge or on a non-reference object.
            while (!(_target as InflictionSequenceCharge != null))
                if (_target as IObjectReference == null)
                    break;
                else
                    _target = (_target as IObjectReference).GetProjectedReference(instruction, sequence);
        }
        else
        {
            _target = sequence;
        }

        // Covers both a walk that ended on null and a null sequence when no targetReference is
        // set.
        if (!_target)
        {
            UnityEngine.Debug.LogError("No target reference", this);
            return null;
        }
        
        if (_target as InflictionSequenceCharge != null)
        {
            // sequence must be non-null here because its LogLine is called, even when
            // targetReference supplied the target.
            sequence.LogLine(base.name +" returns "+ _target.name, LogType.status);
            return _target;
        }

        UnityEngine.Debug.LogError("" + _target.name + " is not an InflictionSequenceCharge", this);
        return null;
    }

    public Basic GetReference(BasicSequence sequence)
    {
        
        Basic _target = null;
        if (targetReference != null)
        {
            _target = targetReference;
            // Same walk as in the projected variant, stepping with GetReference.
            while (!(_target as InflictionSequenceCharge != null))
                if (_target as IObjectReference == null)
                    break;
                else
                    _target = (_target as IObjectReference).GetReference(sequence);
        }
        else
        {
            _target = sequence;
        }

        if (!_target)
        {
            UnityEngine.Debug.LogError("No target reference", this);
            return null;
        }
        
        if (_target as InflictionSequenceCharge != null)
        {
            sequence.LogLine(base.name +" returns "+ _target.name, LogType.status);
            return _target;
        }

        UnityEngine.Debug.LogError("" + _target.name + " is not an InflictionSequenceCharge", this);
        return null;
    }

    public List<Basic> GetTargets(BasicSequence sequence)
    {
        return new List<Basic> { GetReference(sequence) };
    }
}
