/*
 * Drives the feedback form from capture to card. After the capture call, text below the needed
 * length keeps submit disabled and writes nothing. A full sentence then writes one card folder
 * under the persistent data path, holding the text and a non-empty screenshot.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class FeedbackTests
{
    [Fact]
    public void FeedbackForm_SubmittedWithLongEnoughText_WritesACardWithTheTextAndTheScreenshot_ATooShortTextLeavesSubmitOff()
    {
        Designer.NewScene();
        var form = Designer.FeedbackForm();
        string cards = Path.Combine(Application.persistentDataPath, "codecks-cards");

        BasicManager<CodecksManager>.instance.CaptureDataAndShowFeedbackForm();
        // One frame runs after the capture call and before the form's text is edited.
        Designer.Step();
        form.text.text = "Too short";
        Designer.Click(form.submit);
        Assert.False(form.submit.button.interactable);
        Assert.False(Directory.Exists(cards));

        form.text.text = "The wires of the second rack stay dark.";
        Designer.Click(form.submit);

        // Single fails the test unless exactly one card folder was written.
        string card = Directory.GetDirectories(cards).Single();
        Assert.Contains("The wires of the second rack stay dark.", File.ReadAllText(Path.Combine(card, "card.txt")));
        Assert.True(new FileInfo(Path.Combine(card, "screenshot.jpg")).Length > 0);
    }
}
