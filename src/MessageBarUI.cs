/*
 * Keeps the ordered list of screen messages and how many of them may show: messageCountToShowMin
 * when collapsed, messageCountToShowMax when expanded. Adding or removing a message raises
 * MessageCountChanged, and toggling expansion raises ExpansionChanged. Both events make the bar
 * and each message refresh their visibility. Messages call IsCapped to hide older entries beyond
 * the limit.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class MessageBarUI : UIElement
{
    // Properties
    public List<MessageUIScreen> messageUIs = new List<MessageUIScreen>();
    public int messageCountToShowMin = 5;
    public int messageCountToShowMax = 20;

    public UnityEvent ExpansionChanged = new UnityEvent();
    public UnityEvent MessageCountChanged = new UnityEvent();

    public bool isExpanded;

    // Methods
    public int ShowMessageCount()
    {
        return isExpanded ? messageCountToShowMax : messageCountToShowMin;
    }

    public override bool IsVisible()
    {
        return true;
    }

    public override void Start()
    {
        base.Start();
        MessageCountChanged.AddListener(RefreshVisibility);
    }

    public void ToggleExpand()
    {
        isExpanded = !isExpanded;
        ExpansionChanged.Invoke();
    }

    public void AddMessage(MessageUIScreen messageUI)
    {
        messageUI.MessageBar = this;
        messageUIs.Add(messageUI);
        MessageCountChanged.Invoke();
    }

    public bool IsCapped(MessageUIScreen messageUI)
    {
        // Counts positions from the end, so the newest messages stay shown. For example, with 7
        // messages and a limit of 5, index 0 gives 7 > 5 and is capped, while index 2 gives 5 and
        // is shown.
        return messageUIs.Count - messageUIs.IndexOf(messageUI) > ShowMessageCount();
    }

    public void RemoveMessageUI(MessageUIScreen messageUI)
    {
        if (messageUIs.Contains(messageUI))
        {
            messageUIs.Remove(messageUI);
            MessageCountChanged.Invoke();
        }
    }

    public void Clear()
    {
        // Destroy is deferred to the end of the frame. When each message's OnDestroy later calls
        // RemoveMessageUI, the list is already empty, so no count event is raised.
        foreach (var messageUI in messageUIs.ToList())
        {
            Destroy(messageUI.gameObject);
        }
        messageUIs.Clear();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        MessageCountChanged.RemoveListener(RefreshVisibility);
    }
}
