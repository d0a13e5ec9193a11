/*
 * Drives a TooltipUIElement from the hover state of a BasicVisual by stepping time. 0.1 s of hover
 * is too short to show it, and a further second shows it. Leaving hides it. HardShow shows it at
 * once, until ResetTimer hides it again.
 */
using UnityEngine;
using Xunit;

public class TooltipTests
{
    [Fact]
    public void TooltipUIElement_ShowsAfterDelayWhileHovered_HidesOnExit_HardShowSkipsDelay()
    {
        var visual = new GameObject("button").AddComponent<BasicVisual>();
        var tooltip = new GameObject("tooltip").AddComponent<TooltipUIElement>();
        tooltip.connectedVisualElement = visual;
        EngineLoop.Step(0.1f);

        visual.IsMouseOver = true;
        EngineLoop.Step(0.1f);
        Assert.False(tooltip.IsVisible());
        EngineLoop.Step(1f);
        Assert.True(tooltip.IsVisible());

        visual.IsMouseOver = false;
        // No step runs between the change and the check, so hiding takes effect without a frame.
        Assert.False(tooltip.IsVisible());

        visual.IsMouseOver = true;
        tooltip.HardShow();
        Assert.True(tooltip.IsVisible());
        tooltip.ResetTimer();
        Assert.False(tooltip.IsVisible());
    }
}
