/*
 * Tooltip line for a timed mechanism whose localized string set is chosen by mechanismCode. It
 * refreshes on each battle timeline TimeChanged from Start to OnDestroy. Show and Hide also set
 * the icon CanvasGroup's alpha to 1 or 0, so the icon tracks the text's visibility.
 */
using UnityEngine;

public class DisplayDurationTooltipModule : LocalizedDisplay, ISubordinateUI
{
    [UnityEngine.Serialization.FormerlySerializedAs("superordinateRepresentation")] [SerializeField] private BasicVisual _superordinateRepresentation;
    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;

    public CanvasGroup icon;
    public string mechanismCode;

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
    public override void Show()
    {
        base.Show();
        icon.alpha = 1;
    }
    public override void Hide()
    {
        base.Hide();
        icon.alpha = 0;
    }
    /// <summary>
    /// Uses mechanismCode as the string set ID, so changing that field switches which text this
    /// module shows.
    /// </summary>
    public override string LocalizedStringSetID()
    {
        return mechanismCode;
    }
    public override void OnDestroy()
    {
        base.OnDestroy();
        BasicManager<BattleManager>.instance.timeline.TimeChanged -= RefreshDisplayText;
    }
}
