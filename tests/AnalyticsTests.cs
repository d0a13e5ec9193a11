/*
 * Checks that an analytics event sent while the data collection toggle is on is recorded with its
 * name and data. Switching the toggle off, which Designer.AnalyticsToggle wires to the manager,
 * stores "False" and refuses the next event.
 */
using System.Collections.Generic;
using Unity.Services.Analytics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AnalyticsTests
{
    [Fact]
    public void EventSentWhileOn_IsRecordedWithItsData_AndOnceTheToggleTurnsItOffTheNextIsRefused()
    {
        Designer.NewScene();
        Toggle toggle = Designer.AnalyticsToggle();
        var events = AnalyticsService.Instance.Events;
        // Counting from the list's current length judges only this test's sends, whatever the
        // service held already.
        int before = events.Count;

        AnalyticsManager.instance.SendAnalyticsEvent("battleWon", new Dictionary<string, object> { { "chapterID", 2 } });
        toggle.isOn = false;
        AnalyticsManager.instance.SendAnalyticsEvent("battleWon", new Dictionary<string, object> { { "chapterID", 3 } });

        Assert.Equal(before + 1, events.Count);
        Assert.Equal("battleWon", events[before].name);
        Assert.Equal(2, events[before].data["chapterID"]);
        Assert.Equal("False", PlayerPrefs.GetString("transmitAnalytics"));
    }
}
