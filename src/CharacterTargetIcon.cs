/*
 * Marks a candidate target on an icon. The icon is visible only while the represented object is a
 * possible target of the current target query. It is bright when the representation is selected or
 * the object is the marked target, and muted otherwise. Start ties the inner icon's visibility and
 * this color to target-query changes, and color also to selection changes; OnDestroy removes these
 * subscriptions.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class CharacterTargetIcon : IconSpecificity, ISubordinateUI
{
	[FormerlySerializedAs("superordinateRepresentation")]
	[SerializeField] private BasicVisual _superordinateRepresentation;
	[SerializeField] private Color colorBright;
	[SerializeField] private Color colorMuted;

    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
    private ITargetable Targetable => RepresentedObject as ITargetable;

	public override bool IsVisible
	{
		get
		{
			return Targetable != null && Targetable.IsPossibleTargetOfTargetQuery();
		}
	}

	protected bool IsBright()
	{
		// && binds tighter than ||, so this reads as selected, or a non-null target that is
		// marked.
		return SuperordinateRepresentation.RepresentationConfig.IsSelected || Targetable != null && Targetable.IsMarkedTargetOfCurrentTargetQuery();
	}

    public override void Start()
	{
		base.Start();

		// The query subscriptions are skipped when no valid SequenceQueue exists.
		if (BasicManager<SequenceQueue>.IsInstanceValid)
		{
			BasicManager<SequenceQueue>.instance.TargetQueryChanged.AddListener(_icon.RefreshVisibility);
			BasicManager<SequenceQueue>.instance.TargetQueryChanged.AddListener(RefreshColor);
		}

        SuperordinateRepresentation.RepresentationConfig.SelectionChanged.AddListener(RefreshColor);
	}

    public void RefreshColor()
    {
		if (IsBright())
		{
			_icon.image.color = colorBright;
		}
		else
		{
			_icon.image.color = colorMuted;
		}
    }

    public override void OnDestroy()
	{
		base.OnDestroy();
		if (BasicManager<SequenceQueue>.IsInstanceValid)
		{
			BasicManager<SequenceQueue>.instance.TargetQueryChanged.RemoveListener(_icon.RefreshVisibility);
			BasicManager<SequenceQueue>.instance.TargetQueryChanged.RemoveListener(RefreshColor);
		}
		// Null-conditionals skip the removal when the representation or its config is null.
		SuperordinateRepresentation?.RepresentationConfig?.SelectionChanged.RemoveListener(RefreshColor);
	}
}
