/*
 * Exit button for a happening: it is interactable only while the happening allows exiting,
 * rechecks this whenever the happening's status changes, and exits the happening when clicked.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class UiButtonSpecificityExitHappening : UIButtonSpecificity
{
	[FormerlySerializedAs("levelHappening")]
	[SerializeField]
	private Happening happening;

	public override void Start()
	{
		base.Start();
		happening.statusChanged.AddListener(_uiButton.RefreshInteractivity);
	}

	public override bool IsInteractable()
	{
		return happening && happening.CanBeExited();
	}

	public override void Click()
	{
		base.Click();
		happening.Exit();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		happening?.statusChanged.RemoveListener(_uiButton.RefreshInteractivity);
	}
}
