/// <summary>
/// Reports jack status for input jacks during wiring. It flags a colour mismatch against the first
/// jack of the operation in progress, and treats an operation that began on another input jack as a
/// type mismatch.
/// </summary>
public class InputJack : Jack
{
    public override bool ColorMismatch()
    {
        // This is true only when a wiring operation with a first jack exists and that jack's
        // colour rules reject this jack's effective Color.
        return ModularScreen.instance.wiringController.CurrentWiringOperation?.FirstJack && !ModularScreen.instance.wiringController.CurrentWiringOperation.FirstJack.colorConfig.ColorMatch(colorConfig.Color);
    }

    protected override bool IsJackTypeMismatch(WiringOperation wiringOperation)
    {
        return wiringOperation.FirstJack is InputJack;
    }

    public override string Description()
    {
        // Order matters: the wiring-origin status wins, then type mismatch, then same-module
        // error, and only then the base description.
        if(ModularScreen.instance.wiringController.CurrentWiringOperation?.FirstJack == this)
        {
            return "jack-status-wiring".Localize();
        }

        if(ModularScreen.instance.wiringController.CurrentWiringOperation && IsJackTypeMismatch(ModularScreen.instance.wiringController.CurrentWiringOperation))
        {
            return "error-inputtooutput".Localize();
        }

        if(ModularScreen.instance.wiringController.CurrentWiringOperation?.FirstJack?.Module == Module)
        {
            return "error-wiringsamemodule".Localize();
        }

        return base.Description();
    }
}
