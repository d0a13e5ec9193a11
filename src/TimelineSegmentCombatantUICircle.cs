/*
 * Colors a combatant segment's circle from that segment's turn state. It is black outside a
 * battle, without an upcoming turn, beyond existence, or where the segment itself has a turn.
 * Otherwise it takes the final-projected-turn color or the regular one, repainted whenever the
 * segment raises RefreshColors.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class TimelineSegmentCombatantUICircle : BasicIcon
{
	[SerializeField, FormerlySerializedAs("segment")]
	TimelineSegmentCombatant _segment;

	public Color colorBlack;
	public Color colorRegular;
	public Color colorHasFinalProjectedTurn;

	public ICombatant Combatant
	{
		get { return _segment.Combatant; }
	}

	public CombatantTurnSystem TurnSystem
	{
		get { return Combatant.TurnSystem; }
	}

	public BattleTurn UpcomingTurn()
	{
		return TurnSystem.UpcomingTurn;
	}

	public override void Start()
	{
		base.Start();

		_segment.RefreshColors += RefreshColor;

		// Paints once right away, so the circle has a color before RefreshColors first fires.
		RefreshColor();
	}

	protected void RefreshColor()
	{
		if (BasicManager<BattleManager>.instance.CurrentBattle == null
			|| !UpcomingTurn()
			|| _segment.IsBeyondExistence
			|| _segment.HasTurn)
			image.color = colorBlack;
		else if (_segment.HasFinalProjectedTurn)
			image.color = colorHasFinalProjectedTurn;
		else
			image.color = colorRegular;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		_segment.RefreshColors -= RefreshColor;
	}
}
