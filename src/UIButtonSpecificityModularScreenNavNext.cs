/*
 * Next navigation button. It also shows while an enemy or natural disaster is focused, whatever
 * the squad size. A click advances to the next player character if the focused combatant is on the
 * go, and otherwise focuses the active or next one. Hovering during an armed reposition advances
 * once and disarms. Dropping a dragged module passes it to the focused rack and ends the
 * operation.
 */
using UnityEngine.EventSystems;

public class UIButtonSpecificityModularScreenNavNext : UIButtonSpecificityModularScreenNav,
    IPointerEnterHandler, IDropHandler
{
    public override bool IsVisible()
    {
        // The OR means that with only one character, focusing an enemy still shows the button, and
        // through IsInteractable it can be clicked.
        return base.IsVisible() || ModularScreen.instance.focusConfig.Focusing is Enemy or NaturalDisaster;
    }

    public override void Click()
    {
        base.Click();

        var combatant = ModularScreen.instance.focusConfig.Focusing;
        // The null check covers an empty focus, which falls through to
        // FocusActiveOrNextPlayerCharacter.
        if (combatant != null && combatant.TurnSystem.IsOnTheGo)
        {
            ModularScreen.instance.focusConfig.FocusNextPlayerCharacter();

        }
        else
        {
            ModularScreen.instance.focusConfig.FocusActiveOrNextPlayerCharacter();
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (ModularScreen.instance.repositionController.CurrentRepositionOperation != null
            && ModularScreen.instance.repositionController.CurrentRepositionOperation.switchScreensOnPointerEnterNavButton)
        {
            ModularScreen.instance.focusConfig.FocusNextPlayerCharacter();
            // Disarming makes one hover advance focus only once, until the base OnPointerExit arms
            // it again.
            ModularScreen.instance.repositionController.CurrentRepositionOperation.switchScreensOnPointerEnterNavButton = false;
        }
    }
    
    public void OnDrop(PointerEventData eventData)
    {
        if (ModularScreen.instance.repositionController.CurrentRepositionOperation != null)
        {
            var iHasModuleRack = ModularScreen.instance.focusConfig.Focusing as IHasModuleRack;
            if (iHasModuleRack != null)
            {
                // The module is offered at the rack's center position. The reposition operation is
                // cancelled whatever TryPassToRack returns.
                ModularScreen.instance.repositionController.CurrentRepositionOperation.Module.SocketPlacement.TryPassToRack(iHasModuleRack.ModuleRack, ModuleSocketPlacement.PreferedPositionZaltavelal.center);
                ModularScreen.instance.repositionController.CancelCurrentRepositionOperation();
            }
        }
    }
}
