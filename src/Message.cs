/*
 * Holds one message's data (ID, code, type, key/value dynamic content and the entity it concerns)
 * and decides whether it has expired from the state of the sequence it is tied to.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Message
{
    public int ID;
    public string Code;
    private BasicSequence _concerningSequence;
    public Basic ConcerningEntity;

    public MessageType Type;
    [SerializeField] public Dictionary<string, string> DynamicContent = new Dictionary<string, string>();

    public bool IsTimed;
    public float TotalLifeTime;
    public bool onlyShowInExpandedMessageBar;
    public bool dontShowInExpandedMessageBar;
    public Message(int id, MessageType messageType, string messageCode, Dictionary<string, string> messageDynamicContent, Basic concerningEntity)
    {
        ID = id;
        Type = messageType;
        Code = messageCode;
        DynamicContent = messageDynamicContent;
        ConcerningEntity = concerningEntity;

    }

    /// <summary>
    /// Query sequences expire once a selection is made. Action sequences inside a battle that has a
    /// turn follow that turn's IsFinished. Any other case follows the sequence's own IsFinished.
    /// With no sequence set, the message never expires.
    /// </summary>
    public bool IsExpired()
    {
        if (_concerningSequence is QueryTarget target) return target.HasSelected;
        if(_concerningSequence is QueryAbilitySequence ability) return ability.HasSelected;
        if (_concerningSequence is ActionSequence || _concerningSequence is ActionElementSequence)
        {
            if (_concerningSequence.SequenceTree is SequenceTreeBattle battle)
                if (battle.turn)
                   return battle.turn.IsFinished();
        }

        if (_concerningSequence) return _concerningSequence.IsFinished();
        return false;
    }
}
