/*
 * Image element that lets an attached IconSpecificity decide visibility and otherwise falls back
 * to the base rule. Show and Hide toggle the Image component when one is assigned.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BasicIcon : UIElement
{
    public Image image;

    public IconSpecificity Specificity;

    public override bool IsVisible() 
    {
        if (Specificity)
        {
            return Specificity.IsVisible;
        }
        else
        {
            return base.IsVisible();
        }

    }

    public override void Show() 
    {
        base.Show();
        if (image)
            image.enabled = true;
    }

    public override void Hide()
    {
        base.Hide();

        if (image)
            image.enabled = false;
    }
}
