/*
 * Shows a cursor icon only while navigation input is in use and the assigned selectable is
 * selected. It rechecks on selection changes and on navigation mode changes.
 */
using UnityEngine;

public class SelectableUICursor : BasicIcon
{
	[SerializeField]
	protected SelectableUI Selectable;

	public override bool IsVisible()
	{
		if (BasicManager<InputManager>.instance.IsUsingNavigation)
		{
			return this.Selectable.IsSelected;
		}
		return false;
	}

	public override void Start()
	{
		base.Start();
		// The selection subscription is made only when a selectable is assigned, and OnDestroy
		// checks the same way before removing it.
		if ((bool)this.Selectable)
		{
			this.Selectable.SelectionChanged += OnSelectionChanged;
		}
		BasicManager<InputManager>.instance.NavigationModeChanged += RefreshVisibility;
	}

	private void OnSelectionChanged(bool isSelected)
	{
		RefreshVisibility();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if ((bool)this.Selectable)
		{
			this.Selectable.SelectionChanged -= OnSelectionChanged;
		}
		if (BasicManager<InputManager>.IsInstanceValid)
		{
			BasicManager<InputManager>.instance.NavigationModeChanged -= RefreshVisibility;
		}
	}
}
