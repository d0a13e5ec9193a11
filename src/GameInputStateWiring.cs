/*
 * Drives controller wiring while the input controller is in its wiring state. It begins a
 * WiringOperation from the selected jack, keeps a second jack chosen among those the focused rack
 * allows, lets navigation move that jack, and executes the wire on submit. It shares two things:
 * the wiring controller's CurrentWiringOperation, and the input controller's SelectedJack and
 * Selected, which it keeps on the same jack. Paths that cannot go on call Clear, which cancels the
 * operation and returns to Navigation.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameInputStateWiring : IGameInputState
{
    private ModularScreen ModularScreen => ModularScreen.instance;
    private WiringOperation WiringOperation => ModularScreen.wiringController.CurrentWiringOperation;
    
    /// <summary>
    /// Returns an empty list when the focused object has no module rack, so callers treat that as
    /// nothing to wire to.
    /// </summary>
    private List<Jack> GetAvailableJacksToWire(Jack jack, GameInputController inputController)
    {
        if (!(ModularScreen.focusConfig.Focusing is IHasModuleRack rackOwner))
            return new List<Jack>();

        return rackOwner.ModuleRack.wiringConfig.GetAvailableJacksToWire(jack);
    }

    /// <summary>
    /// Entering does the same work as a later refresh: it begins an operation if none exists and
    /// preselects a second jack.
    /// </summary>
    public void EnterState(GameInputController inputController)
    {
        UpdateState(inputController);
    }

    /// <summary>
    /// Clears before moving focus, so the state is back in Navigation with no pending wire when the
    /// next character gets focus.
    /// </summary>
    public void SelectNext(GameInputController inputController)
    {
        Clear(inputController);
        ModularScreen.focusConfig.FocusNextPlayerCharacter();
    }

    public void SelectPrevious(GameInputController inputController)
    {
        Clear(inputController);
        ModularScreen.focusConfig.FocusPreviousPlayerCharacter();
    }

    /// <summary>
    /// With no operation, navigation only tries to start one. Otherwise it moves the second jack
    /// toward the pressed direction, and leaves it unchanged when no candidate lies that way.
    /// </summary>
    public void Navigate(GameInputController inputController, Vector2 navigationDirection)
    {
        if (!WiringOperation)
        {
            UpdateState(inputController);
            return;
        }
        
        List<Jack> availableJacks = GetAvailableJacksToWire(WiringOperation.FirstJack, inputController);
        
        if (availableJacks.Count > 0 && TryGetSecondJackInDirection(availableJacks, WiringOperation, navigationDirection, out Jack jack))
        {
            SetSecondJackOfWiringOperation(inputController, jack);
        }
    }

    public void Contextual(GameInputController inputController)
    {
        Submit(inputController);
    }

    /// <summary>
    /// After a successful execute, the module at the second jack's end is chained into at once: it
    /// is selected, and a new operation begins from its first unwired jack. This is skipped when it
    /// has no unwired jacks or its wiring config is ModuleWiringConfigBatteryRechargeable. Every
    /// other outcome drops the jack selection, selects that module and returns to Navigation.
    /// </summary>
    public void Submit(GameInputController inputController)
    {
        if (WiringOperation != null)
        {
            var rack = WiringOperation.SecondJack.Module;
            if (WiringOperation.TryExecute() && rack != null && rack.ModuleWiring.GetUnwiredJacks().Count() > 0 && !(rack.ModuleWiring.WiringConfig is ModuleWiringConfigBatteryRechargeable))
            {
                inputController.Selected = rack.RepresentationConfig.Selectable;
                if (ModularScreen.instance.wiringController.TryBeginWiringOperation(rack.ModuleWiring.GetUnwiredJacks().FirstOrDefault()))
                {
                    UpdateState(inputController);
                    return;
                }
            }

            inputController.SelectedJack = null;
            inputController.Selected = rack != null ? rack.RepresentationConfig.Selectable : null;
            inputController.ChangeState(GameInputController.State.Navigation);
        }
        else
            UpdateState(inputController);
    }
    
    public void FireRight(GameInputController inputController)
    {
        Submit(inputController);
    }
    
    public void FireLeft(GameInputController inputController)
    {
        Cancel(inputController);
    }

    /// <summary>
    /// Backing out prefers staying in the selected module. If the module has a jack that is neither
    /// end of the operation, the operation is cancelled and that jack is selected in Module state;
    /// otherwise everything is cleared.
    /// </summary>
    public void Cancel(GameInputController inputController)
    {
        if (WiringOperation)
        {
            if (!inputController.SelectedModule)
            {
                Debug.LogWarning("should not happen");
                Clear(inputController);
                return;
            }
            List<Jack> jacksInHandleState = inputController.SelectedModule.ModuleWiring.Jacks.Where(x => x != WiringOperation.FirstJack && x != WiringOperation.SecondJack).ToList();
            if (inputController.SelectedModule && jacksInHandleState.Count() > 0)
            {
                ModularScreen.wiringController.CancelCurrentWiringOperation();
                inputController.SelectedJack = jacksInHandleState.First();
                inputController.ChangeState(GameInputController.State.Module);
            }
            else
            {
                Clear(inputController);
            }
        }
        else
            UpdateState(inputController);
    }

    private void Clear(GameInputController inputController)
    {
        if (WiringOperation)
        {
            ModularScreen.wiringController.CancelCurrentWiringOperation();
        }

        inputController.SelectedJack = null;
        inputController.ChangeState(GameInputController.State.Navigation);
    }

    /// <summary>
    /// An operation is begun only when none exists, because the condition short-circuits. An
    /// operation that already has a second jack is left as it is, so repeated refreshes keep the
    /// player's choice.
    /// </summary>
    private void UpdateState(GameInputController inputController)
    {
        if (!WiringOperation && !ModularScreen.wiringController.TryBeginWiringOperation(inputController.SelectedJack))
        {
            Clear(inputController);
            return;
        }
        
        if (WiringOperation.SecondJack != null)
        {
            return;
        }

        List<Jack> availableJacks = GetAvailableJacksToWire(WiringOperation.FirstJack, inputController);
        
        if (availableJacks.Count > 0)
            PreselectSecondJack(inputController, availableJacks, WiringOperation);
        else
            Clear(inputController);
    }

    /// <summary>
    /// OrderByDescending on the negated wire flag puts jacks with no wire first, since true sorts
    /// above false. Ties go to the jack nearest the first jack. First needs a non-empty list, which
    /// the caller checks.
    /// </summary>
    private static void PreselectSecondJack(GameInputController inputController, List<Jack> availableJacks, WiringOperation wiringOperation)
    {
        wiringOperation.SecondJack = availableJacks
            .OrderByDescending(x => !x.pluggingConfig.Wire)
            .ThenBy(x => Vector3.Distance(wiringOperation.FirstJack.RepresentationConfig.PhysicalRepresentation().transform.position, x.RepresentationConfig.PhysicalRepresentation().transform.position))
            .First();
        inputController.SelectedJack = wiringOperation.SecondJack;
    }
    
    public void SetSecondJackOfWiringOperation(GameInputController inputController, Jack secondJack)
    {
        if (WiringOperation)
        {
            WiringOperation.SecondJack = secondJack;
            inputController.SelectedJack = secondJack;
        }
    }
    
    /// <summary>
    /// Keeps candidates within 60 degrees of the direction (dot above 0.5) and scores each as max(1
    /// - dot, 0.2) times its distance from the current second jack; the lowest score wins. For
    /// example, a jack straight ahead at distance 3 scores 0.2 * 3 = 0.6, while one at dot 0.6 and
    /// distance 1 scores 0.4 and wins. Returns false when there is no current second jack.
    /// </summary>
    private static bool TryGetSecondJackInDirection(List<Jack> availableJacks, WiringOperation wiringOperation, Vector3 direction, out Jack secondJack)
    {
        secondJack = null;
        if (availableJacks.Count > 0 && wiringOperation != null && wiringOperation.SecondJack != null)
        {
            Vector3 secondJackPosition = wiringOperation.SecondJack.RepresentationConfig.PhysicalRepresentation().transform.position;
            float minSqrDistance = float.MaxValue;
            foreach (Jack availableJack in availableJacks)
            {
                Vector3 availableJackPosition = availableJack.RepresentationConfig.PhysicalRepresentation().transform.position;
                Vector3 deltaDirection = availableJackPosition - secondJackPosition;
                deltaDirection.Normalize();
                float dot = Vector3.Dot(deltaDirection, direction);
                if (dot > 0.5f)
                {
                    float sqrDistance = Mathf.Max(1f - dot, 0.2f) * Vector3.Distance(secondJackPosition, availableJackPosition);
                    if (sqrDistance < minSqrDistance)
                    {
                        secondJack = availableJack;
                        minSqrDistance = sqrDistance;
                    }
                }
            }
        }

        return secondJack != null;
    }

    /// <summary>
    /// Suspending cancels the operation and clears both selections, but leaves the state change to
    /// the caller.
    /// </summary>
    public void SuspendState(GameInputController inputController)
    {
        ModularScreen.wiringController.CancelCurrentWiringOperation();
        inputController.SelectedJack = null;
        inputController.Selected = null;
    }
}
