/*
 * Tracks a timed window on the battle timeline, starting at BeginningOn and lasting Duration
 * steps. Start sets BeginningOn to the current time, or to 0 outside a battle. IsCurrentlyActive
 * holds when forever is set or when the current time lies between BeginningOn and
 * BeginningOn+Duration, both ends included. While enabled, a backwards time tick can shrink the
 * window.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class DurationConfig : BasicConfig, ISerializable
{
    public int BeginningOn;
    public bool forever;
    public bool lowerDurationWhenTickingBackwards;

    [SerializeField]
    [FormerlySerializedAs("_totalDuration")]
    [FormerlySerializedAs("totalDuration")]
    protected int _duration;

    public Timeline Timeline => BasicManager<BattleManager>.instance.timeline;

    public int Duration
    {
        get { return _duration; }
        set { _duration = value; }
    }
    public int AbsoluteDuration => BeginningOn + Duration;

    /// <summary>
    /// Starting at 5 with duration 3, the value at time 7 is 1; it goes negative after the end.
    /// </summary>
    public int RemainingDuration => AbsoluteDuration - Timeline.CurrentTime;

    public bool IsCurrentlyActive
    {
        get
        {
            if (forever)
                return true;

            return BeginningOn <= Timeline.CurrentTime && AbsoluteDuration >= Timeline.CurrentTime;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        Timeline.TimeChanged += OnTimeChanged;
    }

    public override void Start()
    {
        if (BasicManager<BattleManager>.instance.CurrentBattle)
            BeginningOn = BasicManager<BattleManager>.instance.timeline.CurrentTime;
        else
            BeginningOn = 0;
    }

    public void OnTimeChanged()
    {
        if (lowerDurationWhenTickingBackwards)
        {
            // Lowering both values pulls the end back by two; start 5 and duration 3 (5..8) become
            // start 4 and duration 2 (4..6).
            if (BasicManager<BattleManager>.instance.CurrentBattleSequence.IsTimeTickingBackwards())
            {
                Duration -= 1;
                BeginningOn -= 1;
            }
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        Timeline.TimeChanged -= OnTimeChanged;
    }

    /// <summary>
    /// No fields are restored, and ToDataObject returns its argument cast to
    /// DataObjectDurationConfig, or null for any other type.
    /// </summary>
    public void EstablishFromDataObject(DataObject dataObject)
    {
    }

    public DataObject ToDataObject(DataObject dataObject)
    {
        return dataObject as DataObjectDurationConfig;
    }
}
