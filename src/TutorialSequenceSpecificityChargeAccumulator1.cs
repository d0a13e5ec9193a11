/*
 * Tutorial step that blocks the battle selectable group while open. On close it re-enables the
 * group and opens the next charge-accumulator window.
 */
using UnityEngine;

public class TutorialSequenceSpecificityChargeAccumulator1 : TutorialSequenceSpecificity
{
	[SerializeField]
	private SelectableGroup _selectableGroupBattle;

	public override void OnStartTutorialSequence()
	{
		base.OnStartTutorialSequence();
		_selectableGroupBattle.IsSelectable = false;
	}

	public override void OnCloseTutorialSequence()
	{
		base.OnCloseTutorialSequence();
		_selectableGroupBattle.IsSelectable = true;
		// Chains to the follow-up window, so closing this step opens the next one.
		BasicManager<TutorialManager>.instance.InstantiateTutorialWindow(BasicManager<TutorialManager>.instance.tutorialWindowChargeAccumulator2);
	}
}
