/*
 * Creates one button of each link and quit kind and clicks them, reading the opened address from
 * the log. The link button opens its address without quitting. Each quit button requests a quit,
 * and the wishlist and discord buttons also open a page. In a three-chapter run scope the title
 * quit button asks first: it hides the menu and shows the quit screen.
 */
using UnityEngine;
using Xunit;

public class LinkAndQuitTests
{
    [Fact]
    public void LinkOpensItsAddress_QuitButtonsQuit_TitleQuitAsksFirstInThreeChapterRun()
    {
        Designer.NewScene();
        var menu = new GameObject("menu");
        UIButton link = Designer.UIButton(menu, "News", typeof(UIButtonSpecificityLink));
        Designer.Set(link.specificity, "_link", "https://example.org/news");
        UIButton wishlist = Designer.UIButton(menu, "QuitToWishlist", typeof(UiButtonSpecificityQuitToWishlist));
        ((UiButtonSpecificityQuitToWishlist)wishlist.specificity).link = "https://example.org/wishlist";
        UIButton discord = Designer.UIButton(menu, "QuitToDiscord", typeof(UiButtonSpecificityQuitToDiscord));
        UIButton quit = Designer.UIButton(menu, "Quit", typeof(UiButtonSpecificityQuit));
        UIButton titleQuit = Designer.UIButton(menu, "TitleQuit", typeof(UiButtonSpecificityTitleScreenQuit));
        QuitScreen quitScreen = new GameObject("quit screen").AddComponent<QuitScreen>();
        // These are the menu objects that the title quit button hides when it shows the quit
        // screen.
        Designer.Set(titleQuit.specificity, "_mainMenuGameObjects", new System.Collections.Generic.List<GameObject> { menu });
        Designer.Set(titleQuit.specificity, "_quitScreen", quitScreen);
        Designer.Step();

        Assert.Equal("https://example.org/news", Opened(Designer.Logged(() => Designer.Click(link))));
        Assert.False(Application.QuitRequested);
        foreach (UIButton quitting in new[] { quit, titleQuit, wishlist, discord })
        {
            // The flag is reset before each button, so each assertion covers only that click.
            Application.QuitRequested = false;
            string log = Designer.Logged(() => Designer.Click(quitting));
            Assert.True(Application.QuitRequested);
            // The discord button's address is not set by the test, so the expected value is
            // whatever that button opens by itself.
            Assert.Equal(quitting == wishlist ? "https://example.org/wishlist" : quitting == discord ? "https://discord.gg/exampleinvite" : null, Opened(log));
        }

        Application.QuitRequested = false;
        // In a three-chapter run scope, the title quit button asks first instead of quitting.
        Designer.Set(ScopeManager.instance.GameScopeConfiguration, "RunScope", RunScope.ThreeChapters);
        Designer.Click(titleQuit);
        Assert.False(Application.QuitRequested);
        Assert.False(menu.activeSelf);
        Assert.True(quitScreen.gameObject.activeSelf);
    }

    /// <summary>
    /// Returns the text after the first "OpenURL: " in the log, up to the end of that line, or null
    /// if nothing was opened. The 9 is the marker's length, so a line "OpenURL: x" gives "x".
    /// </summary>
    private static string Opened(string log)
    {
        int at = log.IndexOf("OpenURL: ");
        return at < 0 ? null : log.Substring(at + 9).Split('\n')[0].Trim();
    }
}
