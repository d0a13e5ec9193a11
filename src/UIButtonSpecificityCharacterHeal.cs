/*
 * Shop button that heals the represented unit by one HP for the current chapter's heal-by-one cost
 * in plasma. It is interactable only while the unit is wounded, a chapter is loaded and plasma
 * covers the cost. Start re-evaluates that on every HP, death-state and plasma change.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class UIButtonSpecificityCharacterHeal : UIButtonSpecificity, ISubordinateUI
{
	[SerializeField]
	[FormerlySerializedAs("superordinateRepresentation")]
	private BasicVisual _superordinateRepresentation;

	public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;

	public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;

	/// <summary>
	/// The represented object must implement IHasHPConfig; otherwise this throws rather than
	/// returning null.
	/// </summary>
	private HPConfig HPConfig => (RepresentedObject as IHasHPConfig).HPConfig;

	public override bool IsInteractable()
	{
		if (HPConfig != null && HPConfig.IsWounded() && (bool)BasicManager<WorldManager>.instance.CurrentChapter)
		{
			return BasicManager<EconomyManager>.instance.HasSufficientPlasma(BasicManager<WorldManager>.instance.CurrentChapter.HealByOneCost());
		}
		return false;
	}

	public override void Start()
	{
		base.Start();
		HPConfig.CurrentHPChanged += _uiButton.RefreshInteractivity;
		HPConfig.MaxHPChanged += _uiButton.RefreshInteractivity;
		HPConfig.DeathStateChanged += _uiButton.RefreshInteractivity;
		BasicManager<EconomyManager>.instance.PlasmaAmountChanged += _uiButton.RefreshInteractivity;
		// Initial evaluation, as none of the events may have fired yet.
		_uiButton.RefreshInteractivity();
	}

	public override void Click()
	{
		base.Click();
		HealByOneAtShop();
	}

	private void HealByOneAtShop()
	{
		// Plasma is spent first; then a one-point charge tied to the current level sequence is
		// logged and applied as healing.
		BasicManager<EconomyManager>.instance.SpendPlasma(BasicManager<WorldManager>.instance.CurrentChapter.HealByOneCost(), null);
		Charge obj = Charge.Instantiate(BasicManager<SequenceQueue>.instance.CurrentLevelSequence, 1);
		obj.LogLine("Charge Shop Heal", LogType.status);
		HPConfig.Heal(obj, BasicManager<SequenceQueue>.instance.CurrentLevelSequence);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if (HPConfig != null)
		{
			HPConfig.CurrentHPChanged -= _uiButton.RefreshInteractivity;
			HPConfig.MaxHPChanged -= _uiButton.RefreshInteractivity;
			HPConfig.DeathStateChanged -= _uiButton.RefreshInteractivity;
		}
		if (BasicManager<EconomyManager>.IsInstanceValid)
		{
			BasicManager<EconomyManager>.instance.PlasmaAmountChanged -= _uiButton.RefreshInteractivity;
		}
	}
}
