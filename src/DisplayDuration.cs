/*
 * Shows the remaining duration of the assigned DurationConfig as plain text and rewrites it each
 * time the battle timeline raises TimeChanged. The subscription is made in Start and dropped in
 * OnDestroy only while the BattleManager instance is still valid.
 */
using UnityEngine;

public class DisplayDuration : BasicDisplay, ISubordinateUI
{
    [UnityEngine.Serialization.FormerlySerializedAs("superordinateRepresentation")] [SerializeField] private BasicVisual _superordinateRepresentation;
    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;

    public DurationConfig durationConfig;
    public DurationConfig DurationConfig()
    {
        return durationConfig;
    }
    public override void Start()
    {
        base.Start();
        BasicManager<BattleManager>.instance.timeline.TimeChanged += RefreshDisplayText;
    }
    /// <summary>
    /// Writes the raw RemainingDuration number, e.g. 3 shows "3".
    /// </summary>
    public override void RefreshDisplayText()
    {
        // Without a config it logs an error and shows "0" rather than leaving stale text.
        if (DurationConfig())
        {
            display.text = DurationConfig().RemainingDuration.ToString();
        }
        else
        {
            Debug.LogError("[Display Duration] No duration config", this);
            display.text = "0";
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.timeline.TimeChanged -= RefreshDisplayText;
        }
    }
}
