/*
 * Walks references from moduleReference to a Module and returns its output jack at index jackID.
 * The result is null, without logging, when jackID is not below the number of outputs or when the
 * walk ends without a Module. The projected and actual variants differ only in the reference
 * method used to step through the chain.
 */
using System.Collections.Generic;
using ASL;
using UnityEngine;

public class ReferenceOutputJackFromModule : Basic, IObjectReference
{
    public Basic moduleReference;
    /// <summary>
    /// Index into the module's outputJackConfig.outputs list.
    /// </summary>
    public int jackID;
    
    protected Jack GetProjectedJack(AbilityInstruction instruction, BasicSequence sequence)
    {
        var _target = moduleReference;
        while (!(_target as Module != null))
            if (_target as IObjectReference == null)
                break;
            else
                _target = (_target as IObjectReference).GetProjectedReference(instruction, sequence);

        var projectedModule = _target as Module;
        // Bounds check: with 2 outputs, jackID 1 returns outputs[1] and jackID 2 returns null.
        if (projectedModule != null && projectedModule.outputJackConfig.outputs.Count > jackID) return projectedModule.outputJackConfig.outputs[jackID];
        return null;
    }

    protected Jack GetJack(BasicSequence sequence)
    {
        var _target = moduleReference;
        while (!(_target as Module != null))
            if (_target as IObjectReference == null)
                break;
            else
                _target = (_target as IObjectReference).GetReference(sequence);

        var module = _target as Module;
        // Same bounds check as in the projected variant.
        if (module != null && module.outputJackConfig.outputs.Count > jackID) return module.outputJackConfig.outputs[jackID];
        return null;
    }

    public Basic GetProjectedReference(AbilityInstruction instruction, BasicSequence sequence)
    {
        return GetProjectedJack(instruction, sequence);
    }

    public Basic GetReference(BasicSequence sequence)
    {
        return GetJack(sequence);
    }

    public List<Basic> GetTargets(BasicSequence sequence)
    {
        return new List<Basic> { GetReference(sequence) };
    }
}
