/*
 * Colors a timeline portrait's background by targeting state. It uses the inactive color when the
 * represented object cannot be targeted by the current query, the target color when it can, and
 * the mouse-over color when it can and is also selected. It refreshes on the parent
 * representation's selection changes and on target-query changes, subscribed in Start and removed
 * in OnDestroy. It also colors once at Start. Subclasses override RefreshColor and fall back to
 * this logic.
 */
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using DG.Tweening;
using TMPro;

public abstract class RepresentationTimelinePortraitBackground : UIElement, ISubordinateUI
{
	[FormerlySerializedAs("superordinateRepresentation")]
	[SerializeField] private BasicVisual _superordinateRepresentation;
	public IRepresentation SuperordinateRepresentation { get { return _superordinateRepresentation as IRepresentation; } }
	public IRepresentable RepresentedObject { get { return SuperordinateRepresentation.RepresentedObject; } }

	public ITargetable Targetable()
	{
		// Yields null when the represented object is not ITargetable. RefreshColor calls into the
		// result without a check.
		return RepresentedObject as ITargetable;
	}

	public Image background;
	public Color colorInactive;
	public Color colorTarget;
	public Color colorTargetMouseOver;

	public override void Start()
	{
		base.Start();

		SuperordinateRepresentation.RepresentationConfig.SelectionChanged.AddListener(RefreshColor);

		BasicManager<SequenceQueue>.instance.TargetQueryChanged.AddListener(RefreshColor);

		RefreshColor();
	}

	protected virtual void RefreshColor()
	{
		if (Targetable().IsPossibleTargetOfTargetQuery())
		{
			// Selection is read from the represented object's config, while the subscription above
			// is on the superordinate representation's config.
			if (RepresentedObject.RepresentationConfig.IsSelected)
			{
				background.color = colorTargetMouseOver;
			}
			else
			{
				background.color = colorTarget;
			}
		}
		else
		{
			background.color = colorInactive;
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		SuperordinateRepresentation.RepresentationConfig.SelectionChanged.RemoveListener(RefreshColor);
		BasicManager<SequenceQueue>.instance.TargetQueryChanged.RemoveListener(RefreshColor);
	}
}
