/*
 * Lets the player pick one jack on the selected module and start wiring from it. Entering the
 * state selects a jack, or falls back to Navigation when the module has none. Navigate moves
 * between the module's other jacks by screen direction. Submit unplugs the jack and opens a wiring
 * operation. Contextual switches to Repositioning, and Cancel or FireLeft returns to Navigation.
 */
using System.Collections.Generic;
using System.Linq;
using TankDirector.Runtime.Extensions;
using UnityEngine;

public class GameInputStateModule : IGameInputState
{
    public ModularScreen ModularScreen => ModularScreen.instance;

    #region State Methods
    /// <summary>
    /// An existing jack selection is kept. Otherwise the first jack is chosen, and a module without
    /// jacks cancels straight back to Navigation from inside this EnterState.
    /// </summary>
    public void EnterState(GameInputController inputController)
    {
        if (inputController.SelectedJack == null)
        {
            var jacks = inputController.SelectedModule.ModuleWiring.Jacks;
            if(jacks.Count() > 0)
            {
                inputController.SelectedJack = jacks.First();
            }
            else
            {
                Cancel(inputController);
            }
        }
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

    public void Navigate(GameInputController inputController, Vector2 navigationDirection)
    {
        // The current jack is excluded from the candidates so it can never be chosen as its own
        // neighbour. When nothing qualifies, the selection stays put.
        if(TryGetAvailableJackInDirection(inputController.SelectedModule.ModuleWiring.Jacks.Where((x) => x != inputController.SelectedJack).ToList(), inputController.SelectedJack, navigationDirection, out Jack jack))
        {
            inputController.SelectedJack = jack;
        }
    }

    public void Contextual(GameInputController inputController)
    {
        // Go to repositioning.
        inputController.ChangeState(GameInputController.State.Repositioning);
    }

    /// <summary>
    /// Any wire already on the jack is unplugged first. If the wiring operation then fails to
    /// begin, the state stays Module with the jack left unplugged.
    /// </summary>
    public void Submit(GameInputController inputController)
    {
        if (inputController.SelectedJack != null)
        {
            // We must unplug it.
            if(inputController.SelectedJack.pluggingConfig.Wire != null)
            {
                inputController.SelectedJack.pluggingConfig.Wire.Unplug();
            }
            if (ModularScreen.instance.wiringController.TryBeginWiringOperation(inputController.SelectedJack))
            {
                inputController.ChangeState(GameInputController.State.Wiring);
            }
        }
    }

    public void FireRight(GameInputController inputController)
    {
        Submit(inputController);
    }

    public void FireLeft(GameInputController inputController)
    {
        Cancel(inputController);
    }

    public void Cancel(GameInputController inputController)
    {
        inputController.SelectedJack = null;
        inputController.ChangeState(GameInputController.State.Navigation);
    }

    public void SuspendState(GameInputController inputController)
    {
        inputController.SelectedJack = null;
        inputController.Selected = null;
    }
    #endregion

    /// <summary>
    /// The first pass looks for a jack ahead in the given direction. If none is found, the second
    /// pass looks behind, which lets navigation wrap around to the far side.
    /// </summary>
    private static bool TryGetAvailableJackInDirection(List<Jack> availableJacks, Jack selectedJack, Vector2 direction, out Jack jack)
    {
        jack = null;

        Vector3 transformPosition = selectedJack.RepresentationConfig.PhysicalRepresentation().transform.position;

        if (!TryGetJackInDirection(availableJacks, transformPosition, direction, false, out jack))
        {
            TryGetJackInDirection(availableJacks, transformPosition, direction, true, out jack);
        }

        return jack != null;
    }

    /// <summary>
    /// Only jacks whose normalized offset scores a dot product above 0.5 qualify, and the
    /// best-aligned one wins regardless of distance. For a direction of (1,0), an offset of (3,1)
    /// gives 3/√10 ≈ 0.95 and beats (1,1), which gives ≈ 0.71. The direction is not normalized
    /// here, so its length scales every dot product.
    /// </summary>
    private static bool TryGetJackInDirection(List<Jack> availableJacks, Vector3 selectedJackPosition, Vector3 direction, bool invertDirection, out Jack jack)
    {
        jack = null;
        
        if(availableJacks.Count > 0)
        {
            float maxDot = 0.5f;
            foreach(var availableJack in availableJacks)
            {
                Vector3 jackPosition = availableJack.RepresentationConfig.PhysicalRepresentation().transform.position;
                Vector3 dotDirection = invertDirection ? (selectedJackPosition - jackPosition) : (jackPosition - selectedJackPosition);
                dotDirection.Normalize();

                float dot = Vector3.Dot(dotDirection, direction);

                if (dot > maxDot)
                {
                    jack = availableJack;
                    maxDot = dot;
                }
            }
        }
        
        return jack != null;
    }
}
