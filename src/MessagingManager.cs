/*
 * Creates messages with sequential IDs, records each one in the shared Messages list, and spawns a
 * UI object that shows it either on a screen half's message bar or in the world following a
 * transform. Both public creators first build the message through CreateMessage, then link it to
 * the spawned UI, mark it timed with the given lifetime, and play a one-shot sound when one is
 * supplied.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class MessagingManager : BasicManager<MessagingManager>
{
    /// <summary>
    /// Next ID to hand out; the first message gets 0, the second 1, and so on.
    /// </summary>
    [SerializeField] private int _runningMessageID = 0;
    public List<Message> Messages = new List<Message>();
    [SerializeField, FormerlySerializedAs("prefabMessageScreen")] private GameObject _prefabMessageScreen;
    [SerializeField, FormerlySerializedAs("prefabMessageWorld")] private GameObject _prefabMessageWorld;

    public Message CreateScreenMessage(
        ScreenHalf screen, MessageType type, Basic concerningEntity, string code, Dictionary<string, string> dynamicContent = null,
        float lifeTime = 3f, AudioClip audioClip = null, AudioSource audioSource = null, 
        bool onlyShowInExpandedMessageBar = false, bool dontShowInExpandedMessageBar = false)
    {
        var messageObject = Instantiate(_prefabMessageScreen);
        var messageUI = messageObject.GetComponent<MessageUIScreen>();
        var message = CreateMessage(type, concerningEntity, code, dynamicContent);
        messageUI.Message = message;
        message.IsTimed = true;
        message.TotalLifeTime = lifeTime;
        message.onlyShowInExpandedMessageBar = onlyShowInExpandedMessageBar;
        message.dontShowInExpandedMessageBar = dontShowInExpandedMessageBar;
        // A null screen half leaves the UI without a bar, so it is not added to any bar's list.
        if (screen)
        {
            messageUI.MessageBar = screen.screenHalfCanvas.messageBar;
            screen.screenHalfCanvas.messageBar.messageUIs.Add(messageUI);
        }

        // Sound plays only when both the clip and the source are given.
        if (audioClip && audioSource)
        {
            audioSource.PlayOneShot(audioClip);
        }
        return message;
    }

    public Message CreateWorldMessage(MessageType type, Basic concerningEntity, string code, Dictionary<string, string> dynamicContent, Transform attachedTo, float lifeTime = 2f, GameObject divergentPrefab = null, float speedModifier = 1f, AudioClip audioClip = null, AudioSource audioSource = null)
    {
        var message = CreateMessage(type, concerningEntity, code, dynamicContent);
        GameObject messageObject = null;
        // A supplied prefab replaces the default world prefab; it needs a MessageUIWorld
        // component, or messageUI is null and the next line throws.
        if ((bool)divergentPrefab)
        {
            messageObject = Instantiate(divergentPrefab);
        }
        else
        {
            messageObject = Instantiate(_prefabMessageWorld);
        }
        
        var messageUI = messageObject.GetComponent<MessageUIWorld>();
        messageUI.SpeedModifier = speedModifier;
        messageUI.Message = message;
        message.IsTimed = true;
        message.TotalLifeTime = lifeTime;
        messageUI.AttachedTo = attachedTo;

        if (audioClip && audioSource)
        {
            audioSource.PlayOneShot(audioClip);
        }

        return message;
    }
    protected Message CreateMessage(MessageType type, Basic concerningEntity, string messageCode, Dictionary<string, string> dynamicContent)
    {
        // The message takes the current ID before the counter is incremented.
        var message = new Message(_runningMessageID, type, messageCode, dynamicContent, concerningEntity);
        Messages.Add(message);
        _runningMessageID++;
        return message;
    }
    
}
