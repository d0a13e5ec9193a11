/*
 * Checks the cheat toggle action. Without the scope's IsCheatModeAvailable flag, pressing it
 * leaves cheat mode off and the plasma cheat adds nothing. With the flag set, a new press turns
 * cheat mode on and the cheat adds one plasma.
 */
using UnityEngine.InputSystem;
using Xunit;

public class CheatTests
{
    [Fact]
    public void CheatToggleAction_WithTheScopesCheatFlag_TurnsCheatModeOnAndThePlasmaCheatAddsPlasma_WithoutItNothingChanges()
    {
        Designer.RunDesign design = Designer.NewRunScene();
        UIButton plasmaCheat = Designer.CheatPlasmaButton();
        Run run = Designer.StartNewRun(design);
        InputAction toggle = Designer.Bind(CheatManager.instance, "_toggleDebugModeInputAction");
        int plasma = run.economy.Plasma;

        toggle.Give(1f);
        Designer.Click(plasmaCheat);
        Assert.False(CheatManager.instance.CheatMode);
        Assert.Equal(plasma, run.economy.Plasma);

        Designer.Set(ScopeManager.instance.GameScopeConfiguration, "IsCheatModeAvailable", true);
        // Releasing first makes the next value a fresh press, since the action was left held at 1.
        toggle.Give(0f);
        toggle.Give(1f);
        Designer.Click(plasmaCheat);
        Assert.True(CheatManager.instance.CheatMode);
        Assert.Equal(plasma + 1, run.economy.Plasma);
    }
}
