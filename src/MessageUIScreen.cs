/*
 * A message entry in the screen message bar. Start hooks visibility refresh to the bar's expansion
 * and count events, parents the entry under the bar with a reset transform, and starts the
 * lifetime timer. Timed messages destroy themselves when the timer runs out, and OnDestroy removes
 * the entry from the bar and unsubscribes. MessageBar must be assigned before Start, as AddMessage
 * does, because SetToMessageBar dereferences it without a check.
 */
using UnityEngine;

public class MessageUIScreen : MessageUI
{
    public MessageBarUI MessageBar;
    [SerializeField]
    private float _remainingLifeTime;

    public override bool IsVisible()
    {
        // Shown only when the bar exists, the entry is not capped, and the message's expanded-only
        // and hide-when-expanded flags agree with the bar state. For example, a collapsed bar
        // hides a message marked onlyShowInExpandedMessageBar.
        return MessageBar
            && !MessageBar.IsCapped(this)
            && (!Message.onlyShowInExpandedMessageBar || MessageBar.isExpanded)
            && (!MessageBar.isExpanded || !Message.dontShowInExpandedMessageBar);
    }

    public override void Start()
    {
        base.Start();
        if (MessageBar)
        {
            MessageBar.ExpansionChanged.AddListener(RefreshVisibility);
            MessageBar.MessageCountChanged.AddListener(RefreshVisibility);
        }
        SetToMessageBar();
        _remainingLifeTime = Message.TotalLifeTime;
    }

    public void FixedUpdate()
    {
        if (Message.IsTimed)
        {
            UpdateTimer();
        }
    }

    protected void UpdateTimer()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the lifetime counts
        // down in seconds.
        _remainingLifeTime -= Time.deltaTime;

        if (_remainingLifeTime <= 0)
        {
            Destroy(gameObject);
        }
    }

    private void SetToMessageBar()
    {
        transform.SetParent(MessageBar.transform);
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.Euler(Vector3.zero);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (MessageBar != null)
        {
            MessageBar.RemoveMessageUI(this);
            MessageBar.ExpansionChanged.RemoveListener(RefreshVisibility);
            MessageBar.MessageCountChanged.RemoveListener(RefreshVisibility);
        }
    }
}
