/*
 * Tooltip whose countdown runs only while the mouse is over connectedVisualElement. From Start
 * until OnDestroy, each hover change on that element calls CheckForTimerStartEnd.
 */
using UnityEngine;
using DG.Tweening;

public class TooltipUIElement : TooltipBasic
{
    public BasicVisual connectedVisualElement;

    public override void Start()
    {
        base.Start();
        connectedVisualElement.hoverChanged += CheckForTimerStartEnd;
    }

    protected override bool ShouldCountDown()
    {
        return connectedVisualElement.IsMouseOver;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        connectedVisualElement.hoverChanged -= CheckForTimerStartEnd;
    }
}
