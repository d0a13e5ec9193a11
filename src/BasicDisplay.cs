/*
 * Text element that shows and hides itself by enabling or disabling its TextMeshPro component,
 * skipping that step when no display is assigned.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class BasicDisplay : UIElement
{
    public TextMeshProUGUI display;

    public override void Show() 
    {
        base.Show();

        if (display)
            display.enabled = true;
    }

    public override void Hide()
    {
        base.Hide();

        if (display)
            display.enabled = false;
    }

    public override void Start()
    {
        base.Start();

        // The text is set once at start. RefreshDisplayText is virtual, and the base version only
        // clears the text.
        RefreshDisplayText();
    }

    public virtual void RefreshDisplayText()
    {
        if (display)
        {
            display.text = "";
        }
    }
}
