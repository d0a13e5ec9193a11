/*
 * Checks the developer console's module command. With a module name, it adds one more of that
 * module to the player squad. Without an argument, it writes its usage line, captured through
 * DevConsole.OnLine.
 */
using System.Collections.Generic;
using System.Linq;
using DavidFDev.DevConsole;
using Xunit;

public class ConsoleTests
{
    [Fact]
    public void ModuleCommand_PutsTheModuleHeldInResourcesIntoTheSquad_WithoutItsArgumentItAnswersWithItsUsage()
    {
        Run run = Designer.StartNewRun(Designer.NewRunScene());
        var lines = new List<string>();
        DevConsole.OnLine += lines.Add;
        try
        {
            int held = run.playerSquad.Modules().Count(m => m.Configuration.name == "module-effectorplasmaconverter-standard");

            DevConsole.RunCommand("module effectorplasmaconverter-standard");
            DevConsole.RunCommand("module");
            Designer.Step();

            Assert.Equal(held + 1, run.playerSquad.Modules().Count(m => m.Configuration.name == "module-effectorplasmaconverter-standard"));
            // Single proves that only the bare command wrote a line, so the valid command wrote
            // none.
            Assert.StartsWith("Invalid arguments. Usage: module ", lines.Single());
        }
        finally
        {
            // OnLine is static, so the handler is removed even when an assertion fails.
            DevConsole.OnLine -= lines.Add;
        }
    }
}
