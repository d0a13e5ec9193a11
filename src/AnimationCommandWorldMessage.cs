/*
 * Shows a floating world-space message with the configured type and code as a sequence step, after
 * the condition check and delay. The placement is chosen in order: a fixed anchor through the
 * messaging manager, otherwise targetReference itself if it is representable, otherwise the
 * representable object it refers to. DynamicContent supplies the key/value content sent with the
 * message, and subclasses override it to add entries.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Collections;
using System.Collections.Generic;

public class AnimationCommandWorldMessage : AnimationCommand
{
    [SerializeField] private GameObject _divergentMessagePrefab;
    [SerializeField] [FormerlySerializedAs("duration")] private float _duration = 1;
    [SerializeField] private float _speedModifier = 1;
    [SerializeField][FormerlySerializedAs("anchor")] private Transform _anchor;
    [SerializeField] [FormerlySerializedAs("messageType")] private MessageType _messageType;
    [SerializeField] [FormerlySerializedAs("messageCode")] private string _messageCode;

    /// <summary>
    /// Returns a new empty dictionary on each read, so content built for one message never leaks
    /// into the next.
    /// </summary>
    protected virtual Dictionary<string, string> DynamicContent => new();
    
    public override IEnumerator Execute(BasicSequence sequence)
    {
        if(!conditionConfig.Met(sequence))
        {
            yield break;
        }

        if(delay > 0)
        {
            yield return BasicManager<TimingManager>.instance.WaitForSeconds(delay);
        }

        if(_anchor)
        {
            // Only the anchor path passes _speedModifier; the representation paths take neither an
            // anchor nor a speed.
            BasicManager<MessagingManager>.instance.CreateWorldMessage(_messageType,null,_messageCode,DynamicContent, _anchor,_duration, _divergentMessagePrefab,_speedModifier);
        }
        else if(targetReference is IRepresentable representable)
        {
            representable.RepresentationConfig.CreateWorldMessage(_messageCode, _messageType, DynamicContent, _duration, _divergentMessagePrefab);
        }
        else if (targetReference is IObjectReference targetObjRef && targetObjRef.GetReference() is IRepresentable referencedRepresentable)
        {
            referencedRepresentable.RepresentationConfig.CreateWorldMessage(_messageCode, _messageType, DynamicContent, _duration, _divergentMessagePrefab);
        }
        else Debug.LogWarning(this.ToString() + ": has neither injected nor referenced proper target", this);
    }
}
