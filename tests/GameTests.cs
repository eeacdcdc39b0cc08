using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

// Jobs 6 and 7: the game's start and its waves.
public class GameTests
{
    [Fact]
    public void GameStartsWithAFadeInAnEmptyHudAndPlayUnpaused()
    {
        Start("Game");
        Frames(1);
        Assert.True(GameManager.gamePaused);
        Assert.Equal(("00000000", "00", "000"), (Text("Score HUD"), Text("Wave HUD"), Text("Enemy HUD")));
        Assert.True(Shown("P1 Indicator") && Shown("Hide Panel"));
        Frames(15);
        Assert.InRange(Find<Image>("Hide Panel").color.a, 0.1f, 0.9f);
        Assert.True(Until(() => !GameManager.gamePaused, 100));
        Assert.False(Shown("Hide Panel") || Shown("P1 Indicator") || Shown("P2 Indicator"));
        Assert.Equal(1, Time.timeScale);
    }
}
