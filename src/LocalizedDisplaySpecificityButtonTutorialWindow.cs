/*
 * Switches the owning display to stringIDConditionNotMet until the tutorial sequence's condition
 * is fulfilled, and re-renders the text whenever fulfilmentStatusChanged fires between Start and
 * OnDestroy.
 */
using UnityEngine;

public class LocalizedDisplaySpecificityButtonTutorialWindow : LocalizedDisplaySpecificity
{
	public TutorialSequence tutorialSequence;
	public string stringIDConditionNotMet;
	public override string SpecificLocalizedStringID {
		get {
			if(!this.tutorialSequence.IsConditionFulfilled) {
				return this.stringIDConditionNotMet;
			}
			return base.SpecificLocalizedStringID;
		}
	}
	public override void Start() {
		base.Start();
		this.tutorialSequence.fulfilmentStatusChanged.AddListener(this._localizedDisplay.RefreshDisplayText);
	}

	public override void OnDestroy() {
		base.OnDestroy();
		this.tutorialSequence.fulfilmentStatusChanged.RemoveListener(this._localizedDisplay.RefreshDisplayText);
	}
}
