/*
 * Storm overlay on a time step's grading line. It is visible when a battle exists, the chapter has
 * the storm natural disaster, the storm is not stormIllegal, and the step's absolute time is at or
 * after TotalBeginningOfStorm. Battle, time, rating and storm-beginning changes each re-check
 * this, and all four listeners are removed on destroy.
 */
using UnityEngine;

public class TimelineTimestepGradingLineStorm : BasicIcon
{
    public TimelineTimeStepUI timeStepUI;

    public NaturalDisaster Storm() => BasicManager<WorldManager>.instance.CurrentChapter.naturalDisasters.Find(x => x.Code == "naturaldisaster-storm");

    /// <summary>
    /// Uses the step's own absolute time, not the current time: with TotalBeginningOfStorm 20, a
    /// step at 19 is hidden and one at 20 shows.
    /// </summary>
    public override bool IsVisible() => BasicManager<BattleManager>.instance.CurrentBattle && Storm() && !(Storm().TurnSystem.specificity as CombatantTurnSystemSpecificityStorm).stormIllegal && !(timeStepUI.TimeStep().AbsoluteTime() < (Storm().TurnSystem.specificity as CombatantTurnSystemSpecificityStorm).TotalBeginningOfStorm);

    public override void Start()
    {
        base.Start();
        BasicManager<BattleManager>.instance.BattleChanged.AddListener(RefreshVisibility);
        BasicManager<BattleManager>.instance.timeline.TimeChanged += RefreshVisibility;
        BasicManager<BattleManager>.instance.RatingChanged.AddListener(RefreshVisibility);
        BasicManager<BattleManager>.instance.BeginningOfStormChanged.AddListener(RefreshVisibility);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.BattleChanged.RemoveListener(RefreshVisibility);
            BasicManager<BattleManager>.instance.timeline.TimeChanged -= RefreshVisibility;
            BasicManager<BattleManager>.instance.RatingChanged.RemoveListener(RefreshVisibility);
            BasicManager<BattleManager>.instance.BeginningOfStormChanged.RemoveListener(RefreshVisibility);
        }
    }
}
