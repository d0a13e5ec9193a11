/*
 * Shop button that revives a dead represented unit for the current chapter's revive cost in plasma
 * and heals it to half its maximum HP. Interactivity is re-evaluated on death-state and plasma
 * changes.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class UIButtonSpecificityCharacterReviveButton : UIButtonSpecificity, ISubordinateUI
{
	[SerializeField]
	[FormerlySerializedAs("superordinateRepresentation")]
	private BasicVisual _superordinateRepresentation;

	public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;

	public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;

	/// <summary>
	/// As in the heal button, the represented object must implement IHasHPConfig for this to
	/// return.
	/// </summary>
	private HPConfig HPConfig => (RepresentedObject as IHasHPConfig).HPConfig;

	public override bool IsInteractable()
	{
		if ((bool)HPConfig && HPConfig.IsDead && (bool)BasicManager<WorldManager>.instance.CurrentChapter)
		{
			// Only a dead unit can be revived, and only while plasma covers the chapter's revive cost.
			return BasicManager<EconomyManager>.instance.HasSufficientPlasma(BasicManager<WorldManager>.instance.CurrentChapter.ReviveCost());
		}
		return false;
	}

	public override void Start()
	{
		base.Start();
		HPConfig.DeathStateChanged += _uiButton.RefreshInteractivity;
		BasicManager<EconomyManager>.instance.PlasmaAmountChanged += _uiButton.RefreshInteractivity;
	}

	public override void Click()
	{
		base.Click();
		Revive();
	}

	private void Revive()
	{
		// Pays, revives, then heals; the heal is maxHP / 2 rounded up, so maxHP 7 heals 4 and
		// maxHP 10 heals 5.
		BasicManager<EconomyManager>.instance.SpendPlasma(BasicManager<WorldManager>.instance.CurrentChapter.ReviveCost(), null);
		HPConfig.Revive();
		HPConfig.Heal(Charge.Instantiate(BasicManager<SequenceQueue>.instance.CurrentLevelSequence, Mathf.CeilToInt((float)HPConfig.maxHP / 2f)), BasicManager<SequenceQueue>.instance.CurrentLevelSequence);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		// Unsubscribes only when HPConfig tests true, the same test IsInteractable applies.
		if ((bool)HPConfig)
		{
			HPConfig.DeathStateChanged -= _uiButton.RefreshInteractivity;
		}
		if (BasicManager<EconomyManager>.IsInstanceValid)
		{
			BasicManager<EconomyManager>.instance.PlasmaAmountChanged -= _uiButton.RefreshInteractivity;
		}
	}
}
