/*
 * Visual element that, besides the base show and hide, drives an optional canvas group and layout
 * element. Show makes it opaque, able to receive pointer events and part of the layout. Hide makes
 * it transparent, lets pointer events pass through and drops it from the layout so it takes no
 * space.
 */
using UnityEngine.UI;
using Codecks;
using UnityEngine;

public class UIElement : BasicVisual
{
    public CanvasGroup canvasGroup;
    public LayoutElement layoutElement;

    public override void Show()
    {
        base.Show();

        if (canvasGroup) 
        {
            canvasGroup.alpha = 1;
            canvasGroup.blocksRaycasts = true;
        }

        if (layoutElement)  
        {
            layoutElement.ignoreLayout = false;
        }
    }

    public override void Hide() 
    {
        base.Hide();
        if (canvasGroup) 
        {
            canvasGroup.alpha = 0;
            canvasGroup.blocksRaycasts = false;
        }

        if (layoutElement) 
        {
            layoutElement.ignoreLayout = true;
        }
    }
}
