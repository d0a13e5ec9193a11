/*
 * Posts a screen message with the configured type and code to either the battle screen or the
 * modular screen, chosen by screenToDrawMessage. Unlike most commands here, it checks no condition
 * and applies no delay, and it yields once after posting.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;

public class AnimationCommandScreenMessage : AnimationCommand
{
    public ScreenToDrawMessage screenToDrawMessage;
    [SerializeField] [FormerlySerializedAs("messageType")] private MessageType _messageType;
    [SerializeField] [FormerlySerializedAs("messageCode")] private string _messageCode;

    public override IEnumerator Execute(BasicSequence sequence)
    {
        // An enum value not listed in this switch posts no message at all.
        switch (screenToDrawMessage)
        {
            case ScreenToDrawMessage.battleScreen:
                // Both branches make the same call with the same arguments; only the target screen
                // differs.
                BasicManager<MessagingManager>.instance.CreateScreenMessage(BasicManager<ScreenManager>.instance.battleScreen, _messageType, null, _messageCode, null, 3, null);
                break;
            case ScreenToDrawMessage.modularScreen:
                BasicManager<MessagingManager>.instance.CreateScreenMessage(ModularScreen.instance, _messageType, null, _messageCode, null, 3, null);
                break;
        }

        yield return null;
    }
}
