using System.IO;
using Xunit;

public class HighScoresTests
{
    static HighScores Of(params int[] points)
    {
        var hs = new HighScores();
        foreach (int p in points) hs.scores.Add(new ScoreSave("ABC", p));
        return hs;
    }

    [Fact]
    public void BetterScoreTakesTheFirstPlaceItBeats()
    {
        Assert.True(Of(500, 400, 300, 200, 100).IsScoreBetter(350, out int index));
        Assert.Equal(2, index);
        Assert.True(Of(500, 400).IsScoreBetter(10, out index));
        Assert.Equal(2, index);
        Assert.False(Of(500, 400, 300, 200, 100).IsScoreBetter(100, out index));
        Assert.Equal(-1, index);
    }

    [Fact]
    public void PlaceScoreKeepsFiveInOrderAndSavesThem()
    {
        Play.Start("Menu");
        var hs = Of(500, 400, 300, 200, 100);
        hs.PlaceScore("NEW", 450, 1);
        Assert.Equal(new[] { 500, 450, 400, 300, 200 }, hs.scores.ConvertAll(s => s.points));
        var loaded = HighScores.Load();
        Assert.Equal(new[] { 500, 450, 400, 300, 200 }, loaded.scores.ConvertAll(s => s.points));
        Assert.Equal("NEW", loaded.scores[1].tag);
    }

    [Fact]
    public void MissingOrBrokenSavesLoadAsNone()
    {
        Play.Start("Menu");
        Assert.Empty(HighScores.Load().scores);
        File.WriteAllText("saves", "{ not json");
        Assert.Empty(HighScores.Load().scores);
    }
}
