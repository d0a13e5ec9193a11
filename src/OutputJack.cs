/*
 * An output jack reads the wiring operation currently in progress on the modular screen. It uses
 * that operation to flag color and type mismatches and to choose its description text.
 */
using UnityEngine;

public class OutputJack : Jack
{
    public override bool ColorMismatch()
    {
        // Reports a mismatch only while an operation has a first jack whose color does not match
        // this jack's color.
        return ModularScreen.instance.wiringController.CurrentWiringOperation?.FirstJack && !ModularScreen.instance.wiringController.CurrentWiringOperation.FirstJack.colorConfig.ColorMatch(colorConfig.Color);
    }

    /// <summary>
    /// An operation that started from another output jack is a type mismatch for this jack.
    /// </summary>
    protected override bool IsJackTypeMismatch(WiringOperation wiringOperation)
    {
        return wiringOperation.FirstJack is OutputJack;
    }

    public override string Description()
    {
        // The checks run in order: this jack started the operation, then a type mismatch, then the
        // same module. Only when none applies does the base description show.
        if (ModularScreen.instance.wiringController.CurrentWiringOperation?.FirstJack == this)
            return ("jack-status-wiring").Localize();
        if (ModularScreen.instance.wiringController.CurrentWiringOperation && IsJackTypeMismatch(ModularScreen.instance.wiringController.CurrentWiringOperation))
            return ("error-inputtooutput").Localize();
        if (ModularScreen.instance.wiringController.CurrentWiringOperation?.FirstJack?.Module == Module)
            return ("error-wiringsamemodule").Localize();

        return base.Description();
    }
}
