/*
 * Shows, as text, the absolute time of the turn held by the parent TurnUI, and clears the text
 * when there is no turn. Start subscribes to the battle timeline's time and configuration events
 * and to the cheat-mode toggle. OnDisable unsubscribes each one, but only while its manager
 * instance is still valid. IsVisible always returns false.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class BattleEntityRepresentationTimelineDisplayAbsoluteTime : BasicDisplay, ISubordinateUI
{
	[FormerlySerializedAs("superordinateRepresentation")]
	[SerializeField] private BasicVisual _superordinateRepresentation;
	public IRepresentation SuperordinateRepresentation { get { return _superordinateRepresentation as IRepresentation; } }
	public IRepresentable RepresentedObject { get { return SuperordinateRepresentation.RepresentedObject; } }
	public ICombatant Combatant { get { return RepresentedObject as ICombatant; } }
	/// <summary>
	/// The superordinate representation must be a TurnUI; otherwise the as-cast yields null and
	/// reading Turn throws.
	/// </summary>
	public BattleTurn Turn() { return (SuperordinateRepresentation as TurnUI).Turn; }
	public CombatantTurnSystem TurnSystem  { get { return (Combatant.TurnSystem); } }

	public override bool IsVisible()
	{
		return false;
	}

	public override void Start() 
	{
		base.Start();

		BasicManager<BattleManager>.instance.timeline.TimeChanged += RefreshDisplayText;
		BasicManager<BattleManager>.instance.timeline.ConfigurationChanged.AddListener(RefreshDisplayText);

		BasicManager<CheatManager>.instance.ToggledCheatMode += RefreshVisibility;
	}

	public override void RefreshDisplayText()
	{
		// The implicit bool check makes a missing turn clear the text instead of dereferencing it.
		if (!Turn())
		{
			display.text = "";
		}
		else
		{
			display.text = Turn().TimeData.Time(true, true).ToString();
		}
	}

	protected override void OnDisable()
	{
		base.OnDisable();

		if (BasicManager<CheatManager>.IsInstanceValid)
		{
			BasicManager<CheatManager>.instance.ToggledCheatMode -= RefreshVisibility;
		}

		if (BasicManager<BattleManager>.IsInstanceValid)
		{
			BasicManager<BattleManager>.instance.timeline.TimeChanged -= RefreshDisplayText;
			BasicManager<BattleManager>.instance.timeline.ConfigurationChanged.RemoveListener(RefreshDisplayText);
		}
	}
}
