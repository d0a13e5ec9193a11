/// <summary>
/// Shows this element only while a battle sequence exists and its time is ticking backwards.
/// Visibility is re-checked whenever the timeline's time direction or the battle changes. Those
/// listeners are added in Start and removed in OnDestroy, and only while the battle manager
/// instance is valid.
/// </summary>
public class TimelineBackwardsIndicator : UIElement
{
    public override void Start()
    {
        base.Start();
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.timeline.TimeDirectionChanged.AddListener(RefreshVisibility);
            BasicManager<BattleManager>.instance.BattleChanged.AddListener(RefreshVisibility);
        }
    }

    /// <summary>
    /// The first operand returns false for a missing sequence before IsTimeTickingBackwards is
    /// called on it.
    /// </summary>
    public override bool IsVisible() => BasicManager<BattleManager>.instance.CurrentBattleSequence && BasicManager<BattleManager>.instance.CurrentBattleSequence.IsTimeTickingBackwards();

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.timeline.TimeDirectionChanged.RemoveListener(RefreshVisibility);
            BasicManager<BattleManager>.instance.BattleChanged.RemoveListener(RefreshVisibility);
        }
    }
}
