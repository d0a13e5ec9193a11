/*
 * Shows a cancel button only while the combatant it represents is being asked to pick a target for
 * its own action, and a click ends that target query. Visibility is recomputed whenever the
 * sequence queue raises TargetQueryChanged, and the button listens for that event only while it is
 * enabled.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class ActionSequenceCancelButton : UIButton,ISubordinateUI
{
    [FormerlySerializedAs("superordinateRepresentation")]
    [SerializeField] BasicVisual _superordinateRepresentation;

	public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;

    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;

    public ICombatant Combatant => RepresentedObject as ICombatant;

    public override bool IsVisible()
    {
        ICombatant combatant = Combatant;

        // Enemy combatants never get the button.
        if ((combatant as IHasSquad).IsEnemy()) return false;
     
        // The button is shown only when the current sequence is an unanswered QueryTarget whose
        // action belongs to this same combatant. Any other sequence type, or a query that has
        // already been answered, hides it.
        if (combatant.TurnSystem.IsOnTheGo && BasicManager<SequenceQueue>.instance.CurrentSequence)
        {
            if (BasicManager<SequenceQueue>.instance.CurrentSequence is QueryTarget queryTarget && !queryTarget.HasSelected)
            {
                return queryTarget.Action.Combatant == combatant;
            }
        }

        return false;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        BasicManager<SequenceQueue>.instance.TargetQueryChanged.AddListener(RefreshVisibility);
    }

    public override void Click()
    {
        // Marking the query as selected also makes IsVisible false for it, so the next refresh
        // hides the button.
        base.Click();

        (BasicManager<SequenceQueue>.instance.CurrentSequence as QueryTarget).HasSelected = true;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
       
        BasicManager<SequenceQueue>.instance.TargetQueryChanged.RemoveListener(RefreshVisibility);
    }

}
