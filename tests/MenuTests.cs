using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

// The title, the main menu and its three items.
public class MenuTests
{
    static readonly Color active = new Color(131f / 255, 1, 230f / 255);

    static bool Unlocked() => !Field<bool>(Find<MainMenu>("Main Menu"), "controlsLocked");

    static void ToMainMenu()
    {
        Start("Menu");
        Assert.True(Until(Unlocked));
        Tap("Space");
        Assert.True(Until(() => Shown("Press Start")));
        Tap("Space");
        Assert.True(Shown("Main Menu Panel"));
    }

    static void Choose(int item)
    {
        for (int i = 0; i < item; i++) Tap("S");
        Tap("Action P1");
    }

    [Fact]
    public void TitleFadesInAndEndsOnAKeyOrAfterTwentySeconds()
    {
        Start("Menu");
        Frames(60);
        Assert.InRange(Find<Image>("Before Game Panel").color.r, 0.1f, 0.9f);
        Assert.True(Until(Unlocked));
        Assert.Equal(49f / 50, Find<Image>("Before Game Panel").color.r);
        Tap("Space");
        Assert.True(Until(() => Shown("Press Start"), 300));
        Assert.False(Shown("Before Game Panel"));

        Start("Menu");
        Frames(20 * 60);
        Assert.False(Shown("Press Start"));
        Assert.True(Until(() => Shown("Press Start"), 400));
    }

    [Fact]
    public void MainMenuMovesTheHighlightAndCursorHeldAtTheEnds()
    {
        ToMainMenu();
        Tap("S");
        Assert.Equal(active, Find<Text>("HIGH SCORES").color);
        Assert.Equal(-1, GameObject.Find("Cursor").transform.position.y);
        Tap("DownArrow");
        Tap("S");
        Assert.Equal(active, Find<Text>("QUIT").color);
        Assert.NotEqual(active, Find<Text>("HIGH SCORES").color);
        Assert.Equal(-2, GameObject.Find("Cursor").transform.position.y);
        Input.SetAxis("Vertical P1", 1);
        Frames(5);
        Input.SetAxis("Vertical P1", 0);
        Frames(1);
        Tap("UpArrow");
        Tap("W");
        Assert.Equal(active, Find<Text>("PLAY").color);
        Assert.Equal(0, GameObject.Find("Cursor").transform.position.y);
    }

    [Fact]
    public void PlayLoadsTheGame()
    {
        ToMainMenu();
        Choose(0);
        Assert.True(Until(() => Shown("Game Manager"), 200));
    }

    [Fact]
    public void HighScoresShowsFiveSavedScoresAndAnyKeyGoesBack()
    {
        ToMainMenu();
        HighScores.Save(new HighScores { scores = { new ScoreSave("BOB", 500), new ScoreSave("AMY", 70) } });
        Choose(1);
        Assert.True(Until(() => Shown("High Score Panel"), 200));
        Assert.Equal("BOB .... 00000500", Text("High Score 1"));
        Assert.Equal("AMY .... 00000070", Text("High Score 2"));
        Assert.Equal("AAA .... 00000000", Text("High Score 5"));
        Assert.True(Until(() => !Shown("Before Game Panel"), 200));
        Tap("Space");
        Assert.True(Until(() => Shown("Main Menu Panel"), 200));
        Assert.False(Shown("High Score Panel"));
    }

    [Fact]
    public void QuitQuits()
    {
        ToMainMenu();
        Choose(2);
        Assert.True(Until(() => Application.quitRequested, 200));
    }
}
