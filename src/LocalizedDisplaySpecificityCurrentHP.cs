/*
 * Feeds a localized display the represented unit's current HP as text, refreshing it on current-
 * or max-HP changes and hiding it once the unit is dead.
 */
using UnityEngine;

public class LocalizedDisplaySpecificityCurrentHP : LocalizedDisplaySpecificity
{
	public BasicVisual superordinateRepresentation;

	public IRepresentation SuperordinateRepresentation => superordinateRepresentation as IRepresentation;

	public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;

	/// <summary>
	/// The represented object must implement IHasHPConfig; otherwise the as-cast yields null and
	/// HPConfig throws a NullReferenceException.
	/// </summary>
	protected IHasHPConfig IHasHPConfig => RepresentedObject as IHasHPConfig;

	public HPConfig HPConfig => IHasHPConfig.HPConfig;

	public override bool IsVisible()
	{
		return !HPConfig.IsDead;
	}

	public override void Start()
	{
		base.Start();
		HPConfig.CurrentHPChanged += _localizedDisplay.RefreshDisplayText;
		HPConfig.DeathStateChanged += _localizedDisplay.RefreshVisibility;
		HPConfig.MaxHPChanged += _localizedDisplay.RefreshDisplayText;
	}

	public override string GrabLocalizedString()
	{
		return HPConfig.CurrentHP.ToString();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		// Skips unsubscribing when HPConfig returns null.
		if (HPConfig != null)
		{
			HPConfig.CurrentHPChanged -= _localizedDisplay.RefreshDisplayText;
			HPConfig.DeathStateChanged -= _localizedDisplay.RefreshVisibility;
			HPConfig.MaxHPChanged -= _localizedDisplay.RefreshDisplayText;
		}
	}
}
