/*
 * Resolves the combatant of a rack object. rackObject is either the rack object itself or a
 * reference that resolves to one in a single step. Projected and actual resolution give the same
 * result.
 */
using System.Collections.Generic;
using ASL;
using UnityEngine;
using UnityEngine.Serialization;

public class ReferenceCombatant : Basic, IObjectReference
{
    [FormerlySerializedAs("rackObject")] [InspectorName("RackObject Reference")] [SerializeField]
    public Basic rackObject; //config or other object reference

    public override void Start()
    {
        base.Start();
        // This check only logs at startup. Later calls still run and return null through
        // RackObject.
        if (!rackObject) Debug.LogError("[ReferenceCombatant] No rackobject reference set", this);
    }

    protected IRackObject RackObject(BasicSequence sequence)
    {
        // Only one level of indirection is followed, not a loop.
        if (rackObject as IRackObject != null)
            return rackObject as IRackObject;

        if (rackObject as IObjectReference != null)
            return (rackObject as IObjectReference).GetReference(sequence) as IRackObject;

        Debug.LogError("[ReferenceCombatant] Illegal target type", this);
        return null;
    }

    public Basic GetProjectedReference(AbilityInstruction instruction, BasicSequence sequence)
    {
        return GetReference(sequence);
    }

    public Basic GetReference(BasicSequence sequence)
    {
        // RackObject is evaluated twice, and the reference is re-resolved each time.
        if (RackObject(sequence) == null) return null;
        return RackObject(sequence).Combatant as Basic;
    }

    public List<Basic> GetTargets(BasicSequence sequence)
    {
        // Returns an empty list rather than a list containing null.
        if (GetReference(sequence) != null) return new List<Basic> { GetReference(sequence) };
        return new List<Basic>();
    }
}
