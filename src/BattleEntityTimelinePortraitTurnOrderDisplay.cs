/*
 * Labels a timeline portrait with its localized turn-order position. An arrow is prefixed when the
 * combatant's upcoming turn has moved, and the label is tinted by whether this turn was delayed or
 * accelerated. Visibility is re-checked on every sequence-queue change, and color and text refresh
 * on the battle manager's turn-order event. Both listeners are added in OnEnable and removed in
 * OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class BattleEntityTimelinePortraitTurnOrderDisplay : LocalizedDisplay, ISubordinateUI
{
	[FormerlySerializedAs("superordinateRepresentation")]
	[SerializeField] private BasicVisual _superordinateRepresentation;
	public IRepresentation SuperordinateRepresentation { get { return _superordinateRepresentation as IRepresentation; } }
	public IRepresentable RepresentedObject { get { return SuperordinateRepresentation.RepresentedObject; } }
	public ICombatant Combatant { get { return RepresentedObject as ICombatant; } }
	public BattleTurn Turn() { return (SuperordinateRepresentation as TurnUI).Turn; }
	public CombatantTurnSystem TurnSystem { get { return (Combatant.TurnSystem); } }

	public Color colorRegular;
	public Color colorAccelerated;
	public Color colorDelayed;

	public override bool IsVisible()
	{
		// Shown only during an InfoSequenceTurnOrderChanged sequence, for a combatant not flagged
		// to be ignored in turn-order checks, and never on the turn that is currently running.
		return BasicManager<SequenceQueue>.instance.CurrentSequence is InfoSequenceTurnOrderChanged && 
            !TurnSystem.ignoreWhenCheckingTurnOrder && 
            !(Turn() && Turn().IsCurrentTurn);
	}

	protected override void OnEnable()
	{
		base.OnEnable();

		BasicManager<SequenceQueue>.instance.SequenceChanged.AddListener(RefreshVisibility);
		BasicManager<BattleManager>.instance.TurnOrderChanged.AddListener(OnTurnOrderChanged);
	}

	private void OnTurnOrderChanged()
	{
		RefreshDisplayColor();
		RefreshDisplayText();
	}

	private void RefreshDisplayColor()
	{
		// A positive order delta means delayed and a negative one means accelerated; zero or no
		// turn gives the regular color. For example, delta 2 gives colorDelayed.
		if (Turn() && Turn().OrderInfo.turnOrderDelta > 0 )
		{
			display.color = colorDelayed;
		}
		else if (Turn() && Turn().OrderInfo.turnOrderDelta < 0 )
		{
			display.color = colorAccelerated;
		}
		else
		{
			display.color = colorRegular;
		}
	}

	protected override string GrabLocalizedString()
	{
		// Without a turn system or an upcoming turn the label is empty.
		if (!TurnSystem || !TurnSystem.UpcomingTurn)
		{
			return "";
		}
		else
		{
			string modifier = "";

			// The arrow follows the combatant's upcoming turn, while the number below comes from
			// this entry's own Turn().
			if (TurnSystem.UpcomingTurn.OrderInfo.turnOrderDelta > 0)
			{
				modifier = "»";
			}
			else if (TurnSystem.UpcomingTurn.OrderInfo.turnOrderDelta < 0)
			{
				modifier = "«";
			}
			else
			{
				modifier = "";
			}

			// An order below 10 builds a key such as "ui-timeline-order-3" for orderAfter 3. At 10
			// or more only the arrow, if any, remains.
			if (Turn() && Turn().OrderInfo.orderAfter < 10)
            {
				return modifier + ("ui-timeline-order-" + Turn().OrderInfo.orderAfter).Localize();
            }
			else
            {
				return modifier + "";
            }
		}
	}

	protected override void OnDisable()
	{
		base.OnDisable();

		if (BasicManager<SequenceQueue>.IsInstanceValid)
		{
			BasicManager<SequenceQueue>.instance.SequenceChanged.RemoveListener(RefreshVisibility);
		}
		if (BasicManager<BattleManager>.IsInstanceValid)
		{
			BasicManager<BattleManager>.instance.TurnOrderChanged.RemoveListener(OnTurnOrderChanged);
		}
	}
}
