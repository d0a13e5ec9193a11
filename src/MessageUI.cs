/*
 * Base class for a message's UI. On Start it names the GameObject after the message code. On
 * destroy it removes the message from MessagingManager's list, if that manager still exists.
 */
using UnityEngine;

public abstract class MessageUI : UIElement
{
    [SerializeField]
    public Message Message;

    public override void Start()
    {
        base.Start();
        name = "Message: " + Message.Code + " UI";
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<MessagingManager>.IsInstanceValid && BasicManager<MessagingManager>.instance.Messages.Contains(Message))
        {
            BasicManager<MessagingManager>.instance.Messages.Remove(Message);
        }
    }
}
