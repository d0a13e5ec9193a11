/*
 * Spawns an ActionElementSequenceCharacterRevive and gives it the HPConfig of the character that
 * _characterReference resolves to.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class ActionElementCharacterRevive : ActionElementQueuedSubsequence
{
    [SerializeField, FormerlySerializedAs("targetCharacter")] 
    private Basic _characterReference;
    public override BasicSequence InstantiateSequence()
    {
        var gameObject = new GameObject();
        var commandSequence = gameObject.AddComponent<ActionElementSequenceCharacterRevive>();
        commandSequence.Source = this;
        // A missing reference logs an error and returns null instead of a sequence, so callers
        // must handle null.
        if (_characterReference == null)
        {
            Debug.LogError("No target character set for revive action element", this);
            return null;
        }
        // The reference is resolved against SequenceQueue's current sequence rather than a
        // passed-in parent; a target that is not an IObjectReference, or that does not resolve to
        // an IHasHPConfig, also logs an error and returns null.
        if (_characterReference is IObjectReference reference && reference.GetReference(BasicManager<SequenceQueue>.instance.CurrentSequence) is IHasHPConfig h)
        {
            commandSequence.HPConfig = h.HPConfig;
        }
        else
        {
            Debug.LogError("Error getting HPConfig from reference", this);
            return null;
        }
        return commandSequence;
    }
}
