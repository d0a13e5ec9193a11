/// <summary>
/// A timeline cell offset timeDifference steps from now. AbsoluteTime is current time plus offset,
/// e.g. 10 + 3 = 13, or 0 without a battle sequence.
/// </summary>
public abstract class TimelineSegment : UIElement
{
    public TimelineEntityUI timeline;
    public int timeDifference;

    public int AbsoluteTime
    {
        get
        {
            if (BasicManager<BattleManager>.instance.CurrentBattleSequence)
            {
                return BasicManager<BattleManager>.instance.timeline.CurrentTime + timeDifference;
            }

            return 0;
        }
    }
}
