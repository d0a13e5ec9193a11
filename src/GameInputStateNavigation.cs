/*
 * Moves the general selection between selectables and routes submit and cancel to the selected
 * object. Contextual starts repositioning when a module is selected.
 */
using System.Linq;
using TankDirector.Runtime.Extensions;

public class GameInputStateNavigation : IGameInputState
{
    private ModularScreen ModularScreen => ModularScreen.instance;

    #region State Methods
    /// <summary>
    /// Keeps any existing selection, which ResetNavigationInput relies on, and always clears the
    /// jack left over from the Module or Wiring state.
    /// </summary>
    public void EnterState(GameInputController inputController)
    {
        if(inputController.Selected == null)
        {
            inputController.ResortToDefaultSelection();
        }
        inputController.SelectedJack = null;
    }
    #endregion

    #region Event Methods
    public void SelectNext(GameInputController inputController)
    {
        ModularScreen.focusConfig.FocusNextPlayerCharacter();
    }

    public void SelectPrevious(GameInputController inputController)
    {
        ModularScreen.focusConfig.FocusPreviousPlayerCharacter();
    }

    /// <summary>
    /// The selected object first gets to handle the direction itself. Only when its Navigate
    /// returns false does the generic directional lookup run, and if that finds nothing the
    /// selection is unchanged.
    /// </summary>
    public void Navigate(GameInputController inputController, UnityEngine.Vector2 navigationDirection)
    {
        if(inputController.Selected == null)
        {
            inputController.ResortToDefaultSelection();
        }
        else if (!inputController.Selected.Navigate(inputController, navigationDirection))
        {
            // If we have no custom navigation, just select the default target.
            if (inputController.Selected.TryGetSelectableInDirection(navigationDirection, out Selectable otherSelectable))
            {
                inputController.Selected = otherSelectable;
            }
        }
    }

    public void Contextual(GameInputController inputController)
    {
        // Repositioning needs a module to move, so this does nothing for selected sockets or other
        // objects.
        if (inputController.SelectedModule != null)
        {
            inputController.ChangeState(GameInputController.State.Repositioning);
        }
    }

    public void Submit(GameInputController inputController)
    {
        if(inputController.Selected != null)
        {
            inputController.Selected.Submit(inputController);
        }
    }
    #endregion

    #region Mod Using Methods
    public void FireRight(GameInputController inputController)
    {
        if (ModularScreen.focusConfig.Focusing != null)
        {
            var modularSpecialAbility = ModularScreen.focusConfig.Focusing.AbilityBucket().specialAbilities.OfType<SpecialAbilityModularRackFire>().FirstOrDefault();
            if (modularSpecialAbility != null)
            {
                modularSpecialAbility.Click();
            }
        }
    }

    public void FireLeft(GameInputController inputController)
    {
        return;
    }

    public void Cancel(GameInputController inputController)
    {
        // Cancelling while an enemy or natural disaster has focus also returns focus to a player
        // character before the selected object handles the cancel.
        if (inputController.Screen.focusConfig.Focusing is Enemy || inputController.Screen.focusConfig.Focusing is NaturalDisaster)
        {
            inputController.Screen.focusConfig.FocusNextPlayerCharacter();
        }
        if(inputController.Selected != null)
        {
            inputController.Selected.Cancel(inputController);
        }
    }

    public void SuspendState(GameInputController inputController)
    {
        inputController.Selected = null;
    }
    #endregion
}
