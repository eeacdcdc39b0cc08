using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// Game over, the pause menu, victory and the new high score.
public class EndTests
{
    static float CursorY => GameObject.Find("Pause Cursor").transform.position.y;

    [Fact]
    public void LosingTheHeartShowsGameOverAndAClickGoesBackToTheMenu()
    {
        StartGame();
        Find<Heart>("Heart").Damage(1000);
        Frames(1);
        Assert.True(GameManager.gamePaused && Shown("Game Over Panel"));
        Assert.True(Until(() => Shown("Explosion(Clone)"), 30));
        Tap("Mouse0");
        Assert.True(Until(() => Shown("Main Menu"), 100));
    }

    [Fact]
    public void StartPausesAndTheMenuResumesRetriesOrQuits()
    {
        var gameManager = StartGame();
        Tap("Start");
        Assert.True(Shown("Pause Menu") && GameManager.gamePaused);
        Assert.Equal(0, Time.timeScale);
        Tap("Start");
        Assert.False(Shown("Pause Menu") || GameManager.gamePaused);
        Assert.Equal(1, Time.timeScale);

        Tap("Start");
        Tap("W");
        Assert.Equal(0, CursorY);
        foreach (string key in new[] { "S", "S", "S" }) Tap(key);
        Assert.Equal(-2, CursorY);
        Tap("W");
        Tap("Action P1");
        Assert.True(Shown("Game Manager") && Find<GameManager>("Game Manager") != gameManager);
        Assert.Equal(1, Time.timeScale);

        Assert.True(Until(() => !GameManager.gamePaused));
        Tap("Start");
        Tap("Action P1");
        Assert.False(Shown("Pause Menu") || GameManager.gamePaused);

        Tap("Start");
        Tap("S");
        Tap("S");
        Tap("Action P1");
        Assert.True(Until(() => Shown("Main Menu"), 100));
    }

    static NewHighScorePanel Win(int score, HighScores saved = null)
    {
        var gameManager = StartGame();
        if (saved != null) HighScores.Save(saved);
        gameManager.score = score;
        gameManager.Victory();
        Assert.True(Until(() => Shown("Credits"), 400));
        Tap("Space");
        return Field<NewHighScorePanel>(gameManager, "newScorePanel");
    }

    [Fact]
    public void ATopFiveScoreIsEnteredOnTheLetterGridAndSaved()
    {
        Win(5000);
        Assert.True(Until(() => Shown("New High Score Panel"), 300));
        Assert.Equal("00005000", Text("New Score"));
        Frames(1);
        foreach (string key in new[] { "Action P1", "D", "Action P1", "D", "S", "S", "Action P1", "W", "Action P1", "Action P1" })
            Tap(key);
        Assert.Equal("ANN", Text("Letter 1") + Text("Letter 2") + Text("Letter 3"));
        Tap("Action P1");
        Assert.True(Until(() => Shown("Main Menu"), 100));
        var saved = HighScores.Load().scores.Single();
        Assert.Equal(("ANN", 5000), (saved.tag, saved.points));
    }

    [Fact]
    public void AScoreOutOfTheTopFiveGoesStraightBackToTheMenu()
    {
        Win(10, new HighScores { scores = Enumerable.Repeat(new ScoreSave("TOP", 99999), 5).ToList() });
        Assert.True(Until(() => Shown("Main Menu"), 300));
        Assert.Equal(5, HighScores.Load().scores.Count(s => s.tag == "TOP"));
    }

    [Fact]
    public void LetterCursorWrapsInItsRowAndReachesDelAndEnd()
    {
        var panel = Win(5000);
        Assert.True(Until(() => Shown("New High Score Panel"), 300));
        var moves = new[] { ("A", 12), ("D", 0), ("S", 13), ("A", 25), ("D", 13), ("S", 26), ("D", 27), ("D", 26), ("D", 27),
            ("W", 25), ("S", 27), ("S", 12), ("W", 27), ("A", 26), ("W", 13), ("W", 0), ("W", 26), ("S", 0) };
        foreach (var (key, index) in moves)
        {
            Tap(key);
            Assert.Equal(index, Field<int>(panel, "cursorIndex"));
        }
        Assert.Equal(GameObject.Find("A").transform.position, GameObject.Find("Letter Cursor").transform.position);
    }
}
