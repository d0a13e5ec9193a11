/*
 * On click, plays the click sound and cycles the assigned preview by the configured direction
 * step.
 */
using UnityEngine;

public class UIButtonSpecificitySelectionScreenCharacterPreviewCycle : UIButtonSpecificity
{
	[SerializeField]
	private SelectionScreenCharacterPreview _preview;

	[SerializeField]
	private int _direction;

	public override void Click()
	{
		base.Click();
		_uiButton.SoundConfig.Play("click");
		_preview.CycleCharacters(_direction);
	}
}
