using UnityEngine;
using Xunit;

/// <summary>
/// The revive button on a character's figure: it brings a dead unit back for the chapter's revive
/// cost, healed to half its maximum.
/// </summary>
public class ReviveTests
{
    [Fact]
    public void ReviveButton_RefusedWhileTheUnitLives_ADeadUnitIsRevivedForTheChaptersCostWithHalfItsHP()
    {
        Run run = Designer.StartNewRun(Designer.NewRunScene());
        PlayerCharacter character = run.playerSquad.PlayerCharacters()[0];
        run.economy.Plasma = 10;
        UIButton revive = Designer.UIButton(new GameObject("portrait"), "revive", typeof(UIButtonSpecificityCharacterReviveButton));
        Designer.Set(revive.specificity, "_superordinateRepresentation", Designer.Represent<RepresentationPhysical>(character));
        Designer.Step();

        Designer.Click(revive);
        Assert.Equal((10, 10), (run.economy.Plasma, character.HPConfig.CurrentHP));

        character.HPConfig.CurrentHP = 0;
        character.HPConfig.IsDead = true;
        Designer.Click(revive);
        Assert.False(character.HPConfig.IsDead);
        Assert.Equal((10 - run.worldManager.CurrentChapter.ReviveCost(), 5), (run.economy.Plasma, character.HPConfig.CurrentHP));
    }
}
