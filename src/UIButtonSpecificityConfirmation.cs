/*
 * Answer button for a confirmation query. It is always interactable and refreshes on each
 * ConfirmationQueryChanged. On click it records its serialized ConfirmationValue as the answer of
 * the current sequence, when that sequence is a QueryConfirmation.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class UIButtonSpecificityConfirmation : UIButtonSpecificity, ISubordinateUI
{
	[SerializeField]
	[FormerlySerializedAs("superordinateRepresentation")]
	private BasicVisual _superordinateRepresentation;

	/// <summary>
	/// The answer this button records when clicked.
	/// </summary>
	[SerializeField]
	public bool ConfirmationValue;

	public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;

	public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;

	public override bool IsInteractable()
	{
		return true;
	}

	public override void Start()
	{
		base.Start();
		BasicManager<SequenceQueue>.instance.ConfirmationQueryChanged.AddListener(_uiButton.RefreshInteractivity);
	}

	public override void Click()
	{
		base.Click();
		ChangeConfirmationQuery();
	}

	private void ChangeConfirmationQuery()
	{
		// Clicks change nothing while the current sequence is missing or is not a
		// QueryConfirmation.
		if ((bool)BasicManager<SequenceQueue>.instance.CurrentSequence && BasicManager<SequenceQueue>.instance.CurrentSequence is QueryConfirmation queryConfirmation)
		{
			queryConfirmation.MarkedConfirmationStatus = ConfirmationValue;
			queryConfirmation.HasSelected = true;
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if (BasicManager<SequenceQueue>.instance != null)
		{
			BasicManager<SequenceQueue>.instance.ConfirmationQueryChanged.RemoveListener(_uiButton.RefreshInteractivity);
		}
	}
}
