/*
 * Base component for per-happening behaviour. Happening forwards its usability checks and its
 * Enter, Exit and Click calls here, and Code reads and writes the owning happening's code.
 */
using UnityEngine;

public abstract class HappeningSpecificity : MonoBehaviour
{
    public Happening happening;

    public virtual bool CanBeUsed()
    {
        return true;
    }

    public string Code
    {
        get { return happening.Code; }
        set { happening.Code = value; }
    }

    public virtual bool CanBeExited()
    {
        return true;
    }
    #region Enter/Exit
    public virtual void Enter()
    {
        // Default entry shows the modular left screen and the events right screen.
        BasicManager<ScreenManager>.instance.SetToLayout(ScreenModeLeft.modular, ScreenModeRight.events);
    }

    public virtual void Exit()
    {

    }
    #endregion Enter/Exit
    public virtual void Click()
    {

    }

    protected void ForceSelectionToModule(Module module)
    {
        // Only acts when an InputManager exists and navigation input is in use; the selection is
        // forced before switching to the Navigation state.
        if (BasicManager<InputManager>.IsInstanceValid && BasicManager<InputManager>.instance.IsUsingNavigation)
        {
            BasicManager<InputManager>.instance.GameInputController.ForceSelection(module.RepresentationConfig.Selectable);
            BasicManager<InputManager>.instance.GameInputController.ChangeState(GameInputController.State.Navigation);
        }
    }
}
