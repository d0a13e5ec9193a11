/*
 * Target marker on a time step, shown while that step is a possible target of the active target
 * query. It is bright when its superordinate representation is selected or when a running target
 * query has this step marked, and muted otherwise. Visibility and color follow TargetQueryChanged,
 * and color also follows the superordinate's SelectionChanged.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class TimelineTimeStepTargetIcon : BasicIcon, ISubordinateUI
{
    [FormerlySerializedAs("superordinateRepresentation")]
    [SerializeField]
    private BasicVisual _superordinateRepresentation;
    public Color colorBright;
    public Color colorMuted;

    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
    public TimeStep TimeStep => RepresentedObject as TimeStep;

    public override bool IsVisible() => TimeStep.IsPossibleTargetOfTargetQuery();

    protected bool IsMarked()
    {
        // Selection alone is enough to mark the step; the marked-target test is only OR-ed in
        // while a QueryTarget is the current sequence.
        bool flag = SuperordinateRepresentation.RepresentationConfig.IsSelected;
        if (BasicManager<SequenceQueue>.instance.CurrentSequence is QueryTarget queryTarget)
        {
            flag |= TimeStep == queryTarget.MarkedTarget;
        }
        return flag;
    }

    public override void Start()
    {
        base.Start();
        BasicManager<SequenceQueue>.instance.TargetQueryChanged.AddListener(RefreshVisibility);
        BasicManager<SequenceQueue>.instance.TargetQueryChanged.AddListener(RefreshColor);
        SuperordinateRepresentation.RepresentationConfig.SelectionChanged.AddListener(RefreshColor);
    }

    protected void RefreshColor()
    {
        if (IsMarked())
        {
            image.color = colorBright;
            return;
        }
        image.color = colorMuted;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<SequenceQueue>.IsInstanceValid)
        {
            BasicManager<SequenceQueue>.instance.TargetQueryChanged.RemoveListener(RefreshVisibility);
            BasicManager<SequenceQueue>.instance.TargetQueryChanged.RemoveListener(RefreshColor);
        }
        // Null-conditional access lets teardown continue when the superordinate or its config is
        // null.
        SuperordinateRepresentation?.RepresentationConfig?.SelectionChanged.RemoveListener(RefreshColor);
    }
}
