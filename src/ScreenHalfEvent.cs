/*
 * Activates the assigned event root after the base enable and deactivates it before the base
 * disable, skipping an unassigned root.
 */
using UnityEngine;

public class ScreenHalfEvent : ScreenHalf
{
	[field: SerializeField]
	public GameObject EventRoot { get; private set; }

	protected override void OnEnable()
	{
		base.OnEnable();
		if (this.EventRoot != null)
		{
			this.EventRoot.SetActive(true);
		}
	}

	protected override void OnDisable()
	{
		if (this.EventRoot != null)
		{
			this.EventRoot.SetActive(false);
		}
		base.OnDisable();
	}
}
