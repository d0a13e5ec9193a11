/*
 * A combatant's timeline entry that turns pointer input into battle actions. Hovering marks the
 * combatant as the current query's target. Clicking forwards to the combatant's own click handler,
 * and dropping a dragged module passes it to the combatant's module rack. The entry is visible
 * while a battle exists, the combatant has an upcoming turn and is not dead, re-checked on battle,
 * composition and death-state events. OnDestroy fires BattleCompositionChanged before removing its
 * listeners, so every subscribed entry, this one included, re-checks visibility.
 */
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using System.Linq;
using DG.Tweening;
using TMPro;

public class TimelineCombatant : TimelineEntityUI, IPointerEnterHandler, IPointerExitHandler, IDropHandler
{
	public ICombatant Combatant { get { return RepresentedObject as ICombatant; } }

	public Transform subordinateTimelines;

	public ITargetable Targetable()
	{
		return RepresentedObject as ITargetable;
	}

    public override bool IsVisible()
    {
        // For example, a combatant with no entry in UpcomingTurns is hidden even if alive.
        return BasicManager<BattleManager>.instance && BasicManager<BattleManager>.instance.CurrentBattle && BasicManager<BattleManager>.instance.CurrentBattle.TurnSystem.UpcomingTurns().Any(x => x.Combatant == Combatant) && (!(Combatant is IHasHPConfig) || !(Combatant as IHasHPConfig).HPConfig.IsDead);
    }

    public override void Start()
    {
        base.Start();
        BasicManager<BattleManager>.instance.BattleChanged.AddListener(RefreshVisibility);
        BasicManager<BattleManager>.instance.BattleCompositionChanged.AddListener(RefreshVisibility);

        if (Combatant is IHasHPConfig)
        {
            (Combatant as IHasHPConfig).HPConfig.DeathStateChanged += RefreshVisibility;
        }
    }

    public override void OnPointerEnter(PointerEventData eventData)
	{
		// Dragging a module over a combatant with a module rack focuses that combatant. This
		// branch takes precedence over target marking.
		if (eventData.dragging && eventData.pointerDrag.GetComponent<ModulePhysicalRepresentation>() && (RepresentedObject as IRepresentable) is IHasModuleRack)
		{
			ModularScreen.instance.focusConfig.Focus(Combatant);
		}
		else if (Targetable() != null && Targetable().IsPossibleTargetOfTargetQuery() && !Targetable().IsMarkedTargetOfCurrentTargetQuery())
		{
			(BasicManager<SequenceQueue>.instance.CurrentSequence as QueryTarget).MarkedTarget = Combatant as ITargetable;
		}

        base.OnPointerEnter(eventData);
    }

	public override void OnPointerClick(PointerEventData eventData)
	{
		SoundConfig?.Play("click");

		// Dispatch is by concrete type. Other combatant types only hear the click sound.
		if (Combatant is Character)
        {
			(Combatant as Character).Click(eventData);
		}
		else if (Combatant is NaturalDisaster)
        {
			(Combatant as NaturalDisaster).Click(eventData);
		}
		else if (Combatant is Module)
		{
			(Combatant as Module).InteractionConfig.Click(eventData);
		}
    }

	public override void OnPointerExit(PointerEventData eventData)
	{
		// Clears the mark only if this combatant holds it, so leaving does not erase another
		// entry's mark.
		if (Targetable() != null && Targetable().IsMarkedTargetOfCurrentTargetQuery())
		{
			(BasicManager<SequenceQueue>.instance.CurrentSequence as QueryTarget).MarkedTarget = null;
		}

		base.OnPointerExit(eventData);
	}

    public void OnDrop(PointerEventData eventData)
    {
        // A drop does nothing unless a reposition operation is active and the combatant has a
        // module rack.
        if (ModularScreen.instance.repositionController.CurrentRepositionOperation != null)
        {
            if (Combatant is IHasModuleRack)
            {
                ModularScreen.instance.repositionController.CurrentRepositionOperation.Module.SocketPlacement.TryPassToRack((Combatant as IHasModuleRack).ModuleRack);
                // The operation is cancelled after the pass attempt, whatever TryPassToRack
                // returns.
                ModularScreen.instance.repositionController.CancelCurrentRepositionOperation();
            }
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.BattleCompositionChanged.Invoke();

            BasicManager<BattleManager>.instance.BattleChanged.RemoveListener(RefreshVisibility);
            BasicManager<BattleManager>.instance.BattleCompositionChanged.RemoveListener(RefreshVisibility);
        }

        if (Combatant is IHasHPConfig)
        {
            (Combatant as IHasHPConfig).HPConfig.DeathStateChanged -= RefreshVisibility;
        }
    }
}
