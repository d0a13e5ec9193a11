using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class HostTests
{
    [Fact]
    public void Main_ReachesTitleAnswersTypedCommandsAndEndsAtEndOfInput()
    {
        Environment.SetEnvironmentVariable("PROGRAM_DATA_PATH", Path.Combine(Path.GetTempPath(), "program-host-test"));
        TextReader oldIn = Console.In;
        TextWriter oldOut = Console.Out;
        var output = new StringWriter();
        try
        {
            Console.SetIn(new StringReader("print hello\nfoo\n"));
            Console.SetOut(output);
            ProgramHost.Main();
        }
        finally
        {
            Console.SetIn(oldIn);
            Console.SetOut(oldOut);
        }

        Assert.Equal(GamePhase.title, Game.instance.GamePhase);
        string[] lines = output.ToString().Split('\n', StringSplitOptions.TrimEntries);
        Assert.Contains("Game phase: title", lines);
        Assert.Contains("hello", lines);
        Assert.Contains("Error: Unknown command \"foo\"", lines);
    }
}
