/*
 * Sprite form of the target marker. It is visible only while the represented object is a possible
 * target of the current target query, and it is colored bright when selected or marked and muted
 * otherwise. Target-query changes refresh both visibility and color; selection changes refresh
 * color.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class CharacterTargetSprite : BasicSprite, ISubordinateUI
{
	[FormerlySerializedAs("superordinateRepresentation")]
	[SerializeField] private BasicVisual _superordinateRepresentation;
	public Color colorBright;
	public Color colorMuted;

    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
	public ITargetable Targetable => RepresentedObject as ITargetable;

	public override bool IsVisible()
	{
		return Targetable.IsPossibleTargetOfTargetQuery();
	}

	public bool IsBright()
	{
		return SuperordinateRepresentation.RepresentationConfig.IsSelected || Targetable.IsMarkedTargetOfCurrentTargetQuery();
	}

    public override void Start()
	{
		base.Start();
		BasicManager<SequenceQueue>.instance.TargetQueryChanged.AddListener(RefreshVisibility);
        BasicManager<SequenceQueue>.instance.TargetQueryChanged.AddListener(RefreshColor);
        SuperordinateRepresentation.RepresentationConfig.SelectionChanged.AddListener(RefreshColor);
	}

    /// <summary>
    /// Re-tints after every visibility refresh, so any caller of RefreshVisibility also gets a
    /// current color.
    /// </summary>
    public override void RefreshVisibility()
    {
        base.RefreshVisibility();
        RefreshColor();
    }

    public void RefreshColor()
    {
		if (IsBright())
		{
			_spriteRenderer.color = colorBright;
		}
		else
		{
			_spriteRenderer.color = colorMuted;
		}
    }

    public override void OnDestroy()
	{
		base.OnDestroy();
		if (BasicManager<SequenceQueue>.IsInstanceValid)
		{
			BasicManager<SequenceQueue>.instance.TargetQueryChanged.RemoveListener(RefreshVisibility);
			BasicManager<SequenceQueue>.instance.TargetQueryChanged.RemoveListener(RefreshColor);
		}
        SuperordinateRepresentation.RepresentationConfig.SelectionChanged.RemoveListener(RefreshColor);
	}
}
