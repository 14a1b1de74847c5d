/*
 * Drives the title scene through text commands sent to Game.Do and checks the text it returns,
 * sometimes also the live objects. Each test calls Game.Start first, and most click FadeOutTitle
 * and wait a second before using the mode buttons.
 */
using System.Linq;
using Xunit;

public class TitleTests
{
    [Fact]
    public void TitleShowsCharactersAndModeButtonsAndFadesOnClick()
    {
        Game.Start();
        string show = Game.Do("show");
        Assert.StartsWith("scene First_1\n", show);
        // Reads slots 0 to 2 of Character1; the Distinct count requires three different
        // characters.
        string[] characters = Enumerable.Range(0, 3).Select(i => Game.Line(show, "Character1[" + i + "]")).ToArray();
        Assert.All(characters, c => Assert.Contains("[Character", c));
        Assert.Equal(3, characters.Distinct().Count());
        Assert.Contains("TitleLogo", show);
        foreach (string mode in new[] { "Play1", "Play9", "Shop", "Collection", "Record", "Mission" }) Assert.NotNull(Game.Line(show, mode));

        show = Game.Do("click FadeOutTitle", "wait 1", "show");
        Assert.DoesNotContain("TitleLogo", show);
        Assert.Contains("active False", Game.Do("show Title1"));
        // A second FadeOutTitle click must find nothing to click, so the fade can run only once.
        Assert.StartsWith("nothing to click", Game.Do("click FadeOutTitle"));
    }

    [Fact]
    public void HoverScalesAModeButtonAndTheDragMovesThePanelWithinItsRange()
    {
        Game.Start();
        Assert.Contains("localScale (1.05, 1.05, 1.05)", Game.Do("click FadeOutTitle", "wait 1", "enter Play1", "wait 0.2", "show Play1"));
        Assert.Contains("localScale (1, 1, 1)", Game.Do("exit Play1", "wait 0.2", "show Play1"));

        Game.Do("drag 100 0");
        // A 100-unit drag is expected to move the panel to 333.33, compared after rounding to one
        // decimal place.
        Assert.Equal(333.33f, PanelX(), 1);
        Game.Do("drag 300 0", "drag 300 0", "drag 300 0");
        // Three 300-unit drags would go past 1000 unscaled, so the panel is expected to stop
        // between 600 and just under 1000.
        Assert.InRange(PanelX(), 600f, 999.99f);
        Game.Do("drag -900 0", "drag -900 0");
        Assert.InRange(PanelX(), -999.99f, -600f);
    }

    [Fact]
    public void MenuOpensTheManualAndTogglesFullScreen()
    {
        Game.Start();
        Game.Do("wait 1", "click MenuON");
        Assert.Contains("active True", Game.Do("show Menu1"));
        Assert.Contains("active True", Game.Do("click ManualON1", "wait 0.1", "show Manual1"));
        Assert.Contains("active False", Game.Do("click ManualOFF1", "wait 0.1", "show Manual1"));
        // FullScreen toggles ScreenText1 between two labels, so two clicks should show each label
        // in turn.
        Assert.Contains("画面縮小", Game.Do("click FullScreen", "wait 0.2", "show ScreenText1"));
        Assert.Contains("全画面表示", Game.Do("click FullScreen", "wait 0.2", "show ScreenText1"));
        Assert.Contains("active False", Game.Do("click MenuOFF", "show Menu1"));
    }

    /// <summary>
    /// Button and scene numbers need not match, for example Play4 opens Play_3.
    /// </summary>
    [Theory]
    [InlineData("Play2", "Play_2"), InlineData("Play4", "Play_3"), InlineData("Play6", "Play_5"), InlineData("Play8", "Play_8"),
     InlineData("Record", "Record_1"), InlineData("Mission", "Mission_1")]
    public void EveryModeButtonAsksForItsScene(string button, string scene)
    {
        Game.Start();
        Game.Do("click FadeOutTitle", "wait 1", "click " + button, "wait 1");
        Assert.Equal(scene, UnityEngine.Engine.SceneName);
    }

    /// <summary>
    /// Finds the First_1 component and reads the anchored x of its panelTransform as a
    /// RectTransform.
    /// </summary>
    static float PanelX() => ((UnityEngine.RectTransform)UnityEngine.Object.FindObjectOfType<First_1>().panelTransform).anchoredPosition.x;
}
