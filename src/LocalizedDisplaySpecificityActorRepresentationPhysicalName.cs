/*
 * Shows and tints a combatant's localized name. During a battle sequence, the name is visible when
 * the combatant is focused, acting, selected or the target of the current infliction. It is
 * full-colored only while the combatant, not being an enemy, is acting and an ability or target
 * query is current. Battle changes refresh visibility; turn and focus changes refresh color.
 */
using UnityEngine;

public class LocalizedDisplaySpecificityActorRepresentationPhysicalName : LocalizedDisplaySpecificityEntityName, ISubordinateUI
{
	public Color colorPrompt;
	public Color colorFull;
	public Color colorHalf;

    public ICombatant Combatant => IHasName() as ICombatant;


    public override bool IsVisible()
	{
		// Outside a battle sequence the name is always hidden.
		if (BasicManager<BattleManager>.instance.CurrentBattleSequence != null)
		{
			bool isVisibleReg = ModularScreen.instance.focusConfig.Focusing == Combatant
							|| Combatant.TurnSystem.IsOnTheGo
							|| (Combatant as IRepresentable).RepresentationConfig.IsSelected;
			// The type test comes before the cast, so non-inflictable combatants are never
			// dereferenced here.
			bool isVisibleInfli = Combatant is IInflictable && (Combatant as IInflictable).InflictionConfig.IsTargetOfCurrentInfliction();
			
			return isVisibleReg || isVisibleInfli;
		}
		return false;
	}

	public bool IsPrompt()
	{
		// This checks only the sequence type, not HasSelected, so a query that already has a
		// choice still counts as a prompt.
		if (Combatant.TurnSystem.IsOnTheGo
			&& !(Combatant as IHasSquad).IsEnemy()
			&& BasicManager<SequenceQueue>.instance.CurrentSequence
			&& (BasicManager<SequenceQueue>.instance.CurrentSequence is QueryAbilitySequence || BasicManager<SequenceQueue>.instance.CurrentSequence is QueryTargetCombatant))
		{
			return true;
		}
		return false;
	}

	public override void Start()
	{
		base.Start();

		BasicManager<BattleManager>.instance.BattleChanged.AddListener(_localizedDisplay.RefreshVisibility);
		BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(RefreshColor);
		ModularScreen.instance.focusConfig.FocusChanged += RefreshColor;
	}

	/// <summary>
	/// Full color requires IsPrompt; any other state, including focus or selection alone, gives
	/// half color.
	/// </summary>
	public virtual void RefreshColor()
	{
		if ((Combatant.TurnSystem.IsOnTheGo || ModularScreen.instance.focusConfig.Focusing == Combatant || (Combatant as IRepresentable).RepresentationConfig.IsSelected) && IsPrompt())
		{
			_localizedDisplay.display.color = colorFull;
		}
		else
		{
			_localizedDisplay.display.color = colorHalf;
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		ModularScreen.instance.focusConfig.FocusChanged -= RefreshColor;

		if (BasicManager<BattleManager>.IsInstanceValid)
		{
			BasicManager<BattleManager>.instance.BattleChanged.RemoveListener(_localizedDisplay.RefreshVisibility);
			BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(RefreshColor);
		}
	}
}
