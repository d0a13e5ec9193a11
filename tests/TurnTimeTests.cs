/*
 * TimeData sets up a battle manager with a timeline at the given current time. It returns turn
 * time data with the given creation and exhaustion values. The tests then trace Time through its
 * parameterless call and through the flag that leaves ability exhaustion out.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// BattleTurnTimeData.Time: the call without arguments is the absolute turn time (ability
/// exhaustion and grav charge added), capped at the current time.
/// </summary>
public class TurnTimeTests
{
    private static BattleTurnTimeData TimeData(int currentTime, int creation, int basicExhaustion, int abilityExhaustion)
    {
        BattleManager battleManager = BattleManager.instance ?? new GameObject("battle").AddComponent<BattleManager>();
        // A timeline is created only when the battle manager has none; ! on a Unity object is also
        // true for a destroyed one.
        if (!battleManager.timeline)
        {
            battleManager.timeline = new GameObject("timeline").AddComponent<Timeline>();
        }
        battleManager.timeline.CurrentTime = currentTime;
        return new BattleTurnTimeData { CreationTime = creation, BasicExhaustion = basicExhaustion, AbilityExhaustion = abilityExhaustion };
    }

    [Fact]
    public void Time_WithoutArguments_AddsAbilityExhaustion()
    {
        BattleTurnTimeData timeData = TimeData(0, 5, 3, 2);

        // 5 + 3 + 2 = 10; without the ability part, 5 + 3 = 8.
        Assert.Equal(10, timeData.Time());
        Assert.Equal(timeData.Time(true, true), timeData.Time());
        Assert.Equal(8, timeData.Time(addAbilityExhaustion: false));
    }

    [Fact]
    public void Time_IsNeverEarlierThanCurrentTimeOrCreationPlusAbilityExhaustion()
    {
        // Creation 5 + 3 + 2 = 10 is below the current time of 12, so 12 is returned.
        Assert.Equal(12, TimeData(12, 5, 3, 2).Time());
        // Even with ability exhaustion not added and no basic exhaustion, the result is 9:
        // creation 5 plus ability exhaustion 4.
        Assert.Equal(9, TimeData(0, 5, 0, 4).Time(addAbilityExhaustion: false));
    }
}
