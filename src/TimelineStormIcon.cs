/// <summary>
/// Shows the storm icon when a battle sequence exists, the current chapter has the storm natural
/// disaster, that storm is not stormIllegal, and the current time has reached
/// TotalBeginningOfStorm. With a beginning of 20, for example, it shows from time 20 on. Visibility
/// is re-checked on TimeChanged and RatingChanged, and both listeners are removed on destroy.
/// </summary>
public class TimelineStormIcon : BasicIcon
{
    public TimelineUI timelineUI;

    public NaturalDisaster Storm() => BasicManager<WorldManager>.instance.CurrentChapter.naturalDisasters.Find(x => x.Code == "naturaldisaster-storm");

    public override bool IsVisible() => BasicManager<BattleManager>.instance.CurrentBattleSequence != null && Storm() && !(Storm().TurnSystem.specificity as CombatantTurnSystemSpecificityStorm).stormIllegal && !(BasicManager<BattleManager>.instance.timeline.CurrentTime < (Storm().TurnSystem.specificity as CombatantTurnSystemSpecificityStorm).TotalBeginningOfStorm);

    public override void Start()
    {
        base.Start();
        BasicManager<BattleManager>.instance.timeline.TimeChanged += RefreshVisibility;
        BasicManager<BattleManager>.instance.RatingChanged.AddListener(RefreshVisibility);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.timeline.TimeChanged -= RefreshVisibility;
            BasicManager<BattleManager>.instance.RatingChanged.RemoveListener(RefreshVisibility);
        }
    }
}
