/*
 * Owns an entity's visual representations and decides whether the entity counts as selected,
 * combining an explicit flag with mouse-over on any representation. The Selectable is found lazily
 * on the first representation that has one, and it drives the flag between OnEnable and OnDisable.
 * It also sends error sounds and world messages, anchored on the physical representation, and
 * destroys all representations when it is destroyed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class RepresentationConfig : BasicConfig, ISelectable
{
	[SerializeField]
	private List<BasicVisual> representations = new List<BasicVisual>();

	private bool _isSelected;

	private Selectable _selectable;

	public UnityEvent SelectionChanged = new UnityEvent();

	public IRepresentable IRepresentable => Entity as IRepresentable;

	public bool IsSelected
	{
		get
		{
			// True when the flag is set or the mouse is over any non-null representation. Hover
			// alone never raises SelectionChanged.
			if (!_isSelected)
			{
				return Representations.Any((BasicVisual x) => x != null && x.IsMouseOver);
			}
			return true;
		}
		set
		{
			// SelectionChanged fires only when the stored flag actually changes.
			if (_isSelected != value)
			{
				_isSelected = value;
				SelectionChanged.Invoke();
			}
		}
	}

	public List<BasicVisual> Representations => representations;

	public Selectable Selectable
	{
		get
		{
			// A null result is not cached, so the search repeats on each access until a Selectable
			// is found.
			if (_selectable == null)
			{
				foreach (BasicVisual representation in Representations)
				{
					if (representation != null && representation.TryGetComponent(out Selectable selectable))
					{
						_selectable = selectable;
						break;
					}
				}
			}
			return _selectable;
		}
	}

	public RepresentationPhysical PhysicalRepresentation()
	{
		return Representations.FirstOrDefault((BasicVisual x) => x is RepresentationPhysical) as RepresentationPhysical;
	}

	public TooltipEntity RepresentationTooltip()
	{
		return Representations.FirstOrDefault((BasicVisual x) => x is TooltipEntity) as TooltipEntity;
	}

	protected override void OnEnable()
	{
		if (Selectable != null)
		{
			Selectable.SelectionChanged += OnSelectionChanged;
		}
	}

	protected override void OnDisable()
	{
		if (Selectable != null)
		{
			Selectable.SelectionChanged -= OnSelectionChanged;
		}
	}

	public void ThrowError(string message, float duration = 2f)
	{
		(IRepresentable as IHasFMODSound)?.SoundConfig?.Play("error");
		CreateWorldMessage(message, MessageType.error, new Dictionary<string, string>(), duration);
	}

	public void CreateWorldMessage(string message, MessageType messageType = MessageType.status, Dictionary<string, string> dynamicStrings = null, float duration = 2f, GameObject divergentPrefab = null)
	{
		// The anchor is null when there is no physical representation.
		BasicManager<MessagingManager>.instance.CreateWorldMessage(messageType, IRepresentable as Basic, message, dynamicStrings, PhysicalRepresentation()?.worldMessageAnchor, duration, divergentPrefab);
	}

	public void RemoveRepresentation(IRepresentation representational)
	{
		if (representations.Contains(representational as BasicVisual))
		{
			representations.Remove(representational as BasicVisual);
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		DestroyRepresentations();
	}

	public void DestroyRepresentations()
	{
		foreach (BasicVisual item in Representations.Where((BasicVisual x) => x != null).ToList())
		{
			Component component = item;
			// The object is deactivated first because Destroy only takes effect at the end of the
			// frame.
			component.gameObject.SetActive(value: false);
			UnityEngine.Object.Destroy(component.gameObject);
		}
	}

	private void OnSelectionChanged(bool isSelected)
	{
		IsSelected = isSelected;
	}
}
