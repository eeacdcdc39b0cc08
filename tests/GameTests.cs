using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

// The game's start, its waves, enemies, players and structures.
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

    static Vector3 Pos(string name) => GameObject.Find(name).transform.position;

    static bool KillAll()
    {
        foreach (Enemy e in Object.FindObjectsOfType<Enemy>()) e.Damage(1000);
        return true;
    }

    [Fact]
    public void WavesComeOneAfterAnotherUpToTheBossWhoseDeathIsVictory()
    {
        StartGame();
        Assert.True(Until(() => Text("Wave HUD") == "01", 600));
        Assert.Equal(("WAVE 01", "006"), (Text("Wave Indicator"), Text("Enemy HUD")));
        Assert.True(Until(() => Object.FindObjectsOfType<Enemy>().Length == 3, 100));
        Assert.True(Until(() => KillAll() && Text("Wave HUD") == "02", 1500));
        Assert.Equal(("WAVE 02", "013", "00000090"), (Text("Wave Indicator"), Text("Enemy HUD"), Text("Score HUD")));
        Assert.True(Until(() => KillAll() && Text("Wave HUD") == "08", 6000));
        Assert.Equal("001", Text("Enemy HUD"));
        Assert.True(Until(() => Shown("Boss(Clone)"), 100));
        Assert.False(Shown("Credits"));
        Find<Enemy>("Boss(Clone)").Damage(1000);
        Assert.True(Until(() => Shown("Credits"), 400));
    }

    [Fact]
    public void EnemiesWalkTowardTheHeartAndAttackWhatTheyTouch()
    {
        StartGame();
        var barrier = Find<Barrier>("Barrier 2");
        var heart = Find<Heart>("Heart");
        var walker = Spawn("enemy01", 0, 0);
        var climber = Spawn("enemy01", 6.5f, 3.5f);
        Frames(30);
        Assert.True(walker.transform.position.x > 0.4f && climber.transform.position.y < 3.2f);
        Assert.True(Until(() => barrier.health < 30 && heart.health < 100, 300));
        Assert.Equal((27, 97), (barrier.health, heart.health));
        Frames(40);
        Assert.Equal((24, 94), (barrier.health, heart.health));
    }

    [Fact]
    public void KamikazeSwaysAndBlowsUpOnWhatItTouches()
    {
        StartGame();
        var barrier = Find<Barrier>("Barrier 2");
        var kamikaze = Spawn("enemy04", 0, -0.5f);
        Frames(20);
        Assert.True(kamikaze.transform.position.y > -0.3f);
        Assert.True(Until(() => kamikaze == null, 200));
        Assert.Equal(20, barrier.health);
        Assert.Equal("00000015", Text("Score HUD"));
    }

    [Fact]
    public void ShooterFiresAtTheStructureAhead()
    {
        StartGame();
        var barrier = Find<Barrier>("Barrier 3");
        Spawn("enemy03", 0, -2.5f);
        Assert.True(Until(() => Shown("Enemy Bullet(Clone)"), 60));
        Assert.True(Until(() => barrier.health < 30, 60));
        Assert.Equal(25, barrier.health);
        Assert.False(Shown("Enemy Bullet(Clone)"));
    }

    [Fact]
    public void ShooterFiresWhenNothingLiesAhead()
    {
        StartGame();
        Object.Destroy(GameObject.Find("Wall Right"));
        Spawn("enemy03", 0, 4.5f);
        Assert.True(Until(() => Shown("Enemy Bullet(Clone)"), 60));
    }

    [Fact]
    public void KilledEnemyScoresExplodesAndShowsItsValue()
    {
        StartGame();
        Assert.True(Until(() => Object.FindObjectsOfType<Enemy>().Length == 3, 600));
        Object.FindObjectsOfType<Enemy>()[0].Damage(10);
        Frames(1);
        Assert.Equal(("00000010", "005"), (Text("Score HUD"), Text("Enemy HUD")));
        Assert.Equal(2, Object.FindObjectsOfType<Enemy>().Length);
        Assert.True(Shown("Explosion(Clone)"));
        Assert.Equal("10", Find<TextMesh>("Score(Clone)").text);
        Frames(14);
        Assert.False(Shown("Score(Clone)"));
    }

    [Fact]
    public void EachPlayerMovesWithItsOwnAxesOnly()
    {
        StartGame();
        Vector3 p1 = Pos("Player 1"), p2 = Pos("Player 2");
        Input.SetAxis("Horizontal P1", -1);
        Frames(31);
        Input.SetAxis("Horizontal P1", 0);
        Assert.Equal(p1.x - 0.75f, Pos("Player 1").x, 3);
        Assert.Equal(p2, Pos("Player 2"));
        Frames(1);
        p1 = Pos("Player 1");
        Input.SetAxis("Vertical P2", -1);
        Frames(31);
        Assert.Equal(p2.y - 0.75f, Pos("Player 2").y, 3);
        Assert.Equal(p1, Pos("Player 1"));
    }

    [Fact]
    public void StructuresShowTheirDamageQuarterAndTheHeartBlinksAtAQuarter()
    {
        StartGame();
        var heart = Find<Heart>("Heart");
        var red = Find<SpriteRenderer>("Heart Red");
        foreach (var (damage, state) in new[] { (24, "heart 0"), (1, "heart 1"), (25, "heart 2"), (25, "heart 3") })
        {
            Assert.Equal(0, red.color.a);
            heart.Damage(damage);
            Assert.Equal(state, heart.GetComponent<SpriteRenderer>().sprite.name);
            Frames(5);
        }
        float alpha = red.color.a;
        Frames(10);
        Assert.NotEqual(alpha, red.color.a);
        heart.Repair();
        Assert.Equal("heart 0", heart.GetComponent<SpriteRenderer>().sprite.name);
    }
}
