/*
 * Shows how many time units remain until the represented combatant's upcoming turn, as plain text.
 * Start hooks the refresh onto two timeline events, RefreshDisplayText rebuilds the whole string
 * on each call, and OnDestroy unhooks the same two handlers.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;
using UnityEngine.Serialization;

public class DisplayTimeToNextTurn : BasicDisplay, ISubordinateUI
{
	[FormerlySerializedAs("superordinateRepresentation")] [SerializeField]
	private BasicVisual _superordinateRepresentation;
	/// <summary>
	/// The cast yields null when the serialized visual does not implement IRepresentation, and
	/// RepresentedObject below then throws.
	/// </summary>
	public IRepresentation SuperordinateRepresentation { get { return _superordinateRepresentation as IRepresentation; } }
	public IRepresentable RepresentedObject { get { return SuperordinateRepresentation.RepresentedObject; } }
	public ICombatant Combatant { get { return RepresentedObject as ICombatant; } }

	public override void Start()
	{
		base.Start();

		BasicManager<BattleManager>.instance.timeline.TimeChanged += RefreshDisplayText;
        BasicManager<BattleManager>.instance.timeline.ConfigurationChanged.AddListener(RefreshDisplayText);
    }

	public override void RefreshDisplayText()
	{
		// Starts empty, so a combatant without a projection still gets a turn time, just with no
		// projected inflictions passed in.
		IEnumerable<InflictionCharge> inflictionCharges = new List<InflictionCharge>();
        if (this.Combatant != null)
        {
            IInflictable iInflictable = this.Combatant as IInflictable;
            if (iInflictable != null && iInflictable.InflictionConfig.projection)
            {
				// The projected incoming grav inflictions are handed to the turn's Time
				// calculation below.
				inflictionCharges = iInflictable.InflictionConfig.projection.GetProjectedIncomingGravInflictionsOntoCombatant(true);
            }
        }

		// Like the lines above, this skips a null combatant.
		if (this.Combatant != null && this.Combatant.TurnSystem.UpcomingTurn)
		{
			// Example: an upcoming turn time of 12 at timeline time 9 displays 3.
			display.text = (this.Combatant.TurnSystem.UpcomingTurn.TimeData.Time(true, true, inflictionCharges) - BasicManager<BattleManager>.instance.timeline.CurrentTime).ToString();
		}
		else 
		{
			display.text = "";
		}	
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		// Unhooking is skipped when the battle manager instance is no longer valid.
		if (BasicManager<BattleManager>.IsInstanceValid)
		{
			BasicManager<BattleManager>.instance.timeline.TimeChanged -= RefreshDisplayText;
            BasicManager<BattleManager>.instance.timeline.ConfigurationChanged.RemoveListener(RefreshDisplayText);
        }
	}
}
