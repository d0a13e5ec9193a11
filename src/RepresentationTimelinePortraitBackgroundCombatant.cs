/*
 * Extends the portrait background with turn-order colors. On-the-go comes first, then an
 * accelerated or delayed next turn by the sign of its order delta, and otherwise the base
 * targeting colors. Beyond the base hooks, it also refreshes on sequence changes and, when the
 * combatant holds a charge config, on charge-value changes. Both are added in OnEnable and removed
 * in OnDisable.
 */
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using DG.Tweening;
using TMPro;

public class RepresentationTimelinePortraitBackgroundCombatant : RepresentationTimelinePortraitBackground
{
	public ICombatant Combatant { get { return RepresentedObject as ICombatant; } }
	public BattleTurn NextTurn() { return Combatant.TurnSystem.UpcomingTurn; }

	public Sprite spriteConvex;
	public Sprite spriteConcave;

	public Color colorIsOnTheGo;
	public Color colorAccelerated;
	public Color colorDelayed;

	protected override void OnEnable()
    {
        base.OnEnable();
		if (Combatant is IHasChargeConfig)
        {
			(Combatant as IHasChargeConfig).ChargeConfig.ChargeValueChanged += RefreshColor;
        }
		BasicManager<SequenceQueue>.instance.SequenceChanged.AddListener(RefreshColor);
    }

	/// <summary>
	/// A next-turn delta of -1 gives colorAccelerated, 1 gives colorDelayed, and 0 or no next turn
	/// defers to the targeting colors.
	/// </summary>
	protected override void RefreshColor()
	{
		if (Combatant.TurnSystem.IsOnTheGo)
		{
			background.color = colorIsOnTheGo;
		}
		else if (NextTurn() && NextTurn().OrderInfo.turnOrderDelta < 0)
		{
			background.color = colorAccelerated;
		}
		else if (NextTurn() && NextTurn().OrderInfo.turnOrderDelta > 0)
		{
			background.color = colorDelayed;
		}
		else
		{
			base.RefreshColor();
		}
	}

	protected override void OnDisable()
	{
		base.OnDisable();

		BasicManager<SequenceQueue>.instance.SequenceChanged.RemoveListener(RefreshColor);
		if (Combatant is IHasChargeConfig)
        {
			(Combatant as IHasChargeConfig).ChargeConfig.ChargeValueChanged -= RefreshColor;
        }
	}
}
