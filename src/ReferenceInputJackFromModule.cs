/*
 * Walks references from moduleReference until reaching a Module and returns one of its input
 * jacks, picked at random. Because the pick is random, two calls against the same module can
 * return different jacks. A projected result therefore need not match the later actual one.
 * GetProjectedReference and GetReference delegate to GetProjectedJack and GetJack, which differ
 * only in the reference method used at each step.
 */
using System.Collections.Generic;
using ASL;
using UnityEngine;

public class ReferenceInputJackFromModule : Basic, IObjectReference
{
    public Basic moduleReference;

    protected Jack GetProjectedJack(AbilityInstruction instruction, BasicSequence sequence)
    {
        var _target = moduleReference;
        // The loop ends on a Module or on anything that is not a reference, including null.
        while (!(_target as Module != null))
            if (_target as IObjectReference == null)
                break;
            else
                _target = (_target as IObjectReference).GetProjectedReference(instruction, sequence);

        var projectedModule = _target as Module;
        // Picks one of the module's configured inputs at random.
        if (projectedModule != null) return projectedModule.inputJackConfig.inputs.RandomElement();
        Debug.LogError("[ReferenceInputJackFromModule] Illegal projected target type", this);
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
        if (module != null) return module.inputJackConfig.inputs.RandomElement();
        Debug.LogError("[ReferenceInputJackFromModule] Illegal target type", this);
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

    public override void Start()
    {
        base.Start();
        // This is a startup check only. With no reference set, later calls still run and log an
        // illegal target type.
        if (!moduleReference) Debug.LogError("[ReferenceInputJackFromModule] No module reference set", this);
    }
}
