/*
 * Ties a screen half's display and input to this component's enabled state. Enabling turns on the
 * canvas and raycaster and makes the canvas group opaque, interactive and raycast-blocking, and
 * disabling reverses each of these steps.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenHalfCanvas : MonoBehaviour
{
	public MessageBarUI messageBar;
	public Canvas canvas;
	public CanvasGroup canvasGroup;
	public GraphicRaycaster raycaster;

	protected void OnEnable()
	{
		// Each reference is checked before use, so any of them may be left unassigned.
		if ((bool)this.raycaster)
		{
			this.raycaster.enabled = true;
		}
		if ((bool)this.canvas)
		{
			this.canvas.enabled = true;
		}
		if ((bool)this.raycaster)
		{
			this.raycaster.enabled = true;
		}
		if ((bool)this.canvasGroup)
		{
			this.canvasGroup.alpha = 1;
			this.canvasGroup.interactable = true;
			this.canvasGroup.blocksRaycasts = true;
		}
	}

	public void OnDisable()
	{
		if ((bool)this.raycaster)
		{
			this.raycaster.enabled = false;
		}
		if ((bool)this.canvas)
		{
			this.canvas.enabled = false;
		}
		if ((bool)this.raycaster)
		{
			this.raycaster.enabled = false;
		}
		if ((bool)this.canvasGroup)
		{
			this.canvasGroup.alpha = 0;
			this.canvasGroup.interactable = false;
			this.canvasGroup.blocksRaycasts = false;
		}
	}
}
