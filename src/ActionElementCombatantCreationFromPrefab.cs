/*
 * Spawns an ActionElementSequenceCombatantCreationFromPrefab and exposes lastCreatedCombatant as
 * an object reference for later steps. The projected lookup, the live lookup and the target list
 * all return that stored field, so they give null until it has been assigned.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class ActionElementCombatantCreationFromPrefab : ActionElementQueuedSubsequence, IObjectReference
{
    [FormerlySerializedAs("disasterPrefab")] public GameObject combatantPrefab;
    [FormerlySerializedAs("lastCreatedDisaster")] public Basic lastCreatedCombatant;
    public bool findOrCreate;
    
    

    public Basic GetProjectedReference(AbilityInstruction instruction, BasicSequence sequence)
    {
        return lastCreatedCombatant;
    }

    public List<Basic> GetTargets(BasicSequence sequence)
    {
        // The list always holds exactly one entry, and that entry may be null.
        return new List<Basic>() { GetReference(sequence) };
    }
    
    public Basic GetReference(BasicSequence sequence)
    {
        return lastCreatedCombatant;
    }
    
    public override BasicSequence InstantiateSequence()
    {
        var gameObject = new GameObject();
        var commandSequence = gameObject.AddComponent<ActionElementSequenceCombatantCreationFromPrefab>();
        commandSequence.Source = this;
        return commandSequence;
    }

}
