/*
 * Shows a turn icon while its combatant is acting. The icon is tinted with the prompt color while
 * the combatant, not being an enemy, has an ability or target query in the SequenceQueue still
 * waiting for a choice, and with the full color otherwise. Start ties visibility to turn changes
 * and color to turn, query and focus changes. OnDestroy removes those subscriptions from each
 * source that is still valid.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class ActorRepresentationPhysicalTurnIndicator : BasicIcon, ISubordinateUI
{
	[FormerlySerializedAs("superordinateRepresentation")]
	[SerializeField] private BasicVisual _superordinateRepresentation;
	[FormerlySerializedAs("colorPrompt")]
	[SerializeField] private Color _colorPrompt;
	[FormerlySerializedAs("colorFull")]
	[SerializeField] private Color _colorFull;

	public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
	public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
	public ICombatant Combatant => RepresentedObject as ICombatant;

	public override bool IsVisible()
	{
		return IsPrompt() || Combatant.TurnSystem.IsOnTheGo;
	}

	/// <summary>
	/// Unlike the cursor's target-query check, this one ignores autoTargeting, so an auto-targeting
	/// query with nothing chosen still counts as a prompt.
	/// </summary>
	public bool IsPrompt()
	{
		if (Combatant.TurnSystem.IsOnTheGo
			&& !(Combatant as IHasSquad).IsEnemy()
			&& BasicManager<SequenceQueue>.instance.CurrentSequence)
		{
			var abilityQuery = BasicManager<SequenceQueue>.instance.CurrentSequence as QueryAbilitySequence;
			var targetQuery = BasicManager<SequenceQueue>.instance.CurrentSequence as QueryTargetCombatant;
			// The current sequence is at most one of these types, so at most one cast is non-null.
			return (abilityQuery != null && !abilityQuery.HasSelected)
				|| (targetQuery != null && !targetQuery.HasSelected);
		}
		return false;
	}

	public override void Start()
	{
		base.Start();

		BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(RefreshVisibility);
		BasicManager<SequenceQueue>.instance.AbilityQueryChanged.AddListener(RefreshColor);
		BasicManager<SequenceQueue>.instance.TargetQueryChanged.AddListener(RefreshColor);
        BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(RefreshColor);
		ModularScreen.instance.focusConfig.FocusChanged += RefreshColor;
	}

	public virtual void RefreshColor()
	{
		if (IsPrompt())
		{
			image.color = _colorPrompt;
		}
		else
		{
			image.color = _colorFull;
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		if (BasicManager<BattleManager>.IsInstanceValid)
		{
			BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(RefreshVisibility);
			BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(RefreshColor);
		}

		if (BasicManager<SequenceQueue>.IsInstanceValid)
		{
			BasicManager<SequenceQueue>.instance.AbilityQueryChanged.RemoveListener(RefreshColor);
			BasicManager<SequenceQueue>.instance.TargetQueryChanged.RemoveListener(RefreshColor);
		}

		if (ModularScreen.instance)
		{
			ModularScreen.instance.focusConfig.FocusChanged -= RefreshColor;
		}
	}
}
