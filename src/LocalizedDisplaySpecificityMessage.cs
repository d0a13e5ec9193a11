/*
 * Displays a MessageUI's message. Its Code is the localization key, and its DynamicContent, when
 * not null, replaces the base placeholders entirely. Start also tints the display text with one of
 * five serialized colors, picked by the message type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

public class LocalizedDisplaySpecificityMessage : LocalizedDisplaySpecificity
{
	[SerializeField] private MessageUI _messageUI;

	[SerializeField] private Color _colorStatus;
	[SerializeField] private Color _colorAction;
	[SerializeField] private Color _colorPrompt;
	[SerializeField] private Color _colorSuccess;
	[SerializeField] private Color _colorError;
	
	public override string SpecificLocalizedStringID => _messageUI.Message.Code;
	public override Dictionary<string, string> SpecificDynamicContent => _messageUI.Message.DynamicContent ?? base.SpecificDynamicContent;

    public override void Start()
    {
	    base.Start();
	    RefreshColor();
    }

    /// <summary>
    /// Runs only from Start, so if the message type changes later, the first color stays. A type
    /// outside the five cases leaves the current color unchanged.
    /// </summary>
    private void RefreshColor()
    {
	    switch (_messageUI.Message.Type)
	    {
		    case MessageType.status:
			    _localizedDisplay.display.color = _colorStatus;
			    break;
		    case MessageType.action:
			    _localizedDisplay.display.color = _colorAction;
			    break;
		    case MessageType.prompt:
			    _localizedDisplay.display.color = _colorPrompt;
			    break;
		    case MessageType.success:
			    _localizedDisplay.display.color = _colorSuccess;
			    break;
		    case MessageType.error:
			    _localizedDisplay.display.color = _colorError;
			    break;
	    }
    }
}
