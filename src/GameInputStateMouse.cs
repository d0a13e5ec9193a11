/*
 * Idle pointer state. Most actions do nothing here; SelectNext and SelectPrevious change the
 * focused character, and FireRight triggers the focused entity's modular rack fire ability.
 */
using System.Linq;

public class GameInputStateMouse : IGameInputState
{
	private ModularScreen ModularScreen => ModularScreen.instance;

	#region State Methods
	public void EnterState(GameInputController inputController)
    {

    }
    #endregion

    #region Event Methods
    public void SelectNext(GameInputController inputController)
    {
        // Unlike the other states, this uses FocusActiveOrNextPlayerCharacter.
        ModularScreen.focusConfig.FocusActiveOrNextPlayerCharacter();
    }

    public void SelectPrevious(GameInputController inputController)
    {
        ModularScreen.focusConfig.FocusPreviousPlayerCharacter();
    }

    public void Navigate(GameInputController inputController, UnityEngine.Vector2 navigationDirection)
    {
        
    }

    public void Contextual(GameInputController inputController)
    {
        // no-op
    }

    public void Submit(GameInputController inputController)
    {
        // no-op
    }

    public void FireRight(GameInputController inputController)
    {
        if(ModularScreen.focusConfig.Focusing != null)
        {
            // Takes the first SpecialAbilityModularRackFire in the focused entity's ability
            // bucket; nothing happens when there is none.
            var modularSpecialAbility = ModularScreen.focusConfig.Focusing.AbilityBucket().specialAbilities.OfType<SpecialAbilityModularRackFire>().FirstOrDefault();

            if (modularSpecialAbility != null)
            {
                modularSpecialAbility.Click();
            }
        }
    }

    public void FireLeft(GameInputController inputController)
    {
    }

    public void Cancel(GameInputController inputController)
    {
    }

    /// <summary>
    /// Leaves Selected untouched, unlike the other states shown.
    /// </summary>
    public void SuspendState(GameInputController inputController)
    {

    }
    #endregion
}
