/*
 * Previous navigation button. It needs the base visibility and a focused player character. A
 * click, or a hover during an armed reposition, focuses the previous player character. Dropping a
 * dragged module passes it to the focused rack and ends the operation.
 */
using UnityEngine.EventSystems;

public class UIButtonSpecificityModularScreenNavPrevious : UIButtonSpecificityModularScreenNav,
    IPointerEnterHandler, IDropHandler
{
    public override bool IsVisible()
    {
        // Unlike the next button's OR, this AND hides the button while an enemy or disaster is
        // focused.
        return base.IsVisible() && ModularScreen.instance.focusConfig.IsFocusingPlayerCharacter;
    }

    public override void Click()
    {
        base.Click();
        ModularScreen.instance.focusConfig.FocusPreviousPlayerCharacter();
    }
    
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (ModularScreen.instance.repositionController.CurrentRepositionOperation != null
            && ModularScreen.instance.repositionController.CurrentRepositionOperation.switchScreensOnPointerEnterNavButton)
        {
            ModularScreen.instance.focusConfig.FocusPreviousPlayerCharacter();
            // Disarms after one step back, so staying over the button does not keep cycling.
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
                // Only an IHasModuleRack focus receives the module. Once it is offered, the
                // operation is cancelled whatever the outcome.
                ModularScreen.instance.repositionController.CurrentRepositionOperation.Module.SocketPlacement.TryPassToRack(iHasModuleRack.ModuleRack, ModuleSocketPlacement.PreferedPositionZaltavelal.center);
                ModularScreen.instance.repositionController.CancelCurrentRepositionOperation();
            }
        }
    }
}
