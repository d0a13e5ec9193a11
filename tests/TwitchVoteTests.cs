/*
 * Enables the chat integration with a channel and token and steps a frame so the connection is
 * made. A timed vote is started on "!vote " with options 1, 2 and 3 and 1 as its time. Chat
 * messages are pushed straight into the controller's client, and 70 frames are stepped so the vote
 * runs out and its callback reports the results.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Twitcher;
using UnityEngine;
using Xunit;

/// <summary>
/// A loot vote in the streamer's chat: started by the game once connected, counted from chat messages.
/// </summary>
public class TwitchVoteTests
{
    [Fact]
    public void TimedVote_CountsChatVotes_AndReportsTheLeadingOptionWhenItsTimeRunsOut()
    {
        Environment.SetEnvironmentVariable("PROGRAM_DATA_PATH", Path.Combine(Path.GetTempPath(), "program-twitch-test-" + Guid.NewGuid()));
        ProgramHost.Setup();
        EngineLoop.Step(ProgramHost.FrameTime);
        TwitchManager twitch = BasicManager<TwitchManager>.instance;
        twitch.IsIntegrationEnabled = true;
        twitch.UpdateCredentials("channel", "oauth:token");
        EngineLoop.Step(ProgramHost.FrameTime);
        List<Vote.Result> reported = null;

        Assert.True(twitch.TryStartTimedVote("!vote ", new[] { "1", "2", "3" }, 1, (vote, results) => reported = results, out TimedVote _));
        TwitchClient client = UnityEngine.Object.FindObjectOfType<TwitchController>().Client;
        client.ReceiveMessage("ann", "!vote 2");
        client.ReceiveMessage("bob", "!vote 3");
        client.ReceiveMessage("cid", "!vote 3");
        // Bob votes again. The expected counts show his later vote replaces his first, giving
        // option 2 two votes and option 3 one.
        client.ReceiveMessage("bob", "!vote 2");
        // A message without the prefix is not counted.
        client.ReceiveMessage("dan", "hello");
        for (int i = 0; i < 70; i++)
        {
            EngineLoop.Step(ProgramHost.FrameTime);
        }

        Assert.NotNull(reported);
        Vote.Result leading = reported.OrderByDescending(result => result.voteCount).First();
        Assert.Equal("2", leading.option);
        // Results come one per option in option order, with zero for option 1.
        Assert.Equal(new[] { 0, 2, 1 }, reported.Select(result => result.voteCount));
    }
}
