using UnityEngine;
using Xunit;
using static Play;

// Turrets, the factory and its boxes.
public class TurretTests
{
    static PlayerController P1 => Find<PlayerController>("Player 1");

    static T Make<T>(T prefab, float x, float y) where T : Object => Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);

    // The bullet the Shooter fires, from the scene's prefab.
    static Bullet EnemyBullet(float x, float y) => Make(Field<Bullet>(Field<Enemy>(Find<WavesManager>("Waves Manager"), "enemy03"), "bullet"), x, y);

    static Box[] Boxes => Field<Box[]>(Find<Factory>("Factory"), "boxes");

    // Player 1 goes to (x, y), facing left, and presses Action there.
    static void Reach(float x, float y)
    {
        P1.transform.position = new Vector3(x, y, 0);
        P1.transform.rotation = Quaternion.identity;
        Frames(2);
        Tap("Action P1");
    }

    [Fact]
    public void AutogunMountsAimsShootsAndDismountsAndItsLossDropsThePlayer()
    {
        StartGame();
        var turret = Find<Turret>("Autogun Turret");
        var enemy = Spawn("enemy01", 1.5f, 2.5f);
        Reach(5.3f, 2.5f);
        Assert.Equal(turret.transform.position, P1.transform.position);
        Input.Press("Action P1");
        Frames(30);
        Input.Release("Action P1");
        Assert.Equal(97, turret.munitionCount);
        Frames(1);
        Assert.Equal(97f / 200, GameObject.Find("Autogun Ammo Bar").transform.localScale.x);
        Assert.True(Until(() => enemy.health == 4, 60));
        Input.Press("D");
        Frames(10);
        Input.Release("D");
        Assert.True(GameObject.Find("Autogun Canon").transform.right.y < -0.1f);
        Assert.Equal(GameObject.Find("Autogun Canon").transform.right, P1.transform.right);
        Tap("Cancel P1");
        Assert.Equal(turret.transform.position + Vector3.right * .5f, P1.transform.position);
        Assert.True(P1.GetComponent<CircleCollider2D>().enabled);

        Tap("Action P1");
        Assert.Equal(turret.transform.position, P1.transform.position);
        turret.Damage(1000);
        Frames(1);
        Assert.False(Shown("Autogun Turret") || Shown("Autogun Ammo Bar"));
        Assert.True(Shown("Explosion(Clone)"));
        Assert.True(P1.GetComponent<CircleCollider2D>().enabled);
        Input.SetAxis("Horizontal P1", 1);
        Frames(10);
        Assert.True(P1.transform.position.x > turret.transform.position.x + .6f);
    }

    [Fact]
    public void MissileBlastDamagesEnemiesAroundAndRemovesEnemyBullets()
    {
        StartGame();
        Enemy near = Spawn("enemy01", 1.9f, 0), beside = Spawn("enemy01", 1.9f, 0.7f), far = Spawn("enemy01", 1.9f, -1.6f);
        var shot = EnemyBullet(1.9f, -0.5f);
        shot.speed = 0;
        shot.mode = 1;
        Reach(5.3f, 0);
        Tap("Action P1");
        Assert.Equal(9, Find<Turret>("Cannon Turret").munitionCount);
        Assert.True(Until(() => near.health < 10, 60));
        Frames(1);
        Assert.Equal((5, 5, 10), (near.health, beside.health, far.health));
        Assert.True(shot == null && !Shown("Missile(Clone)"));
        Assert.True(Shown("Explosion(Clone)"));
    }

    [Fact]
    public void LazerBeamReachesTheFirstEnemyAndDamagesIt()
    {
        StartGame();
        var enemy = Spawn("enemy01", 3, -2.5f);
        Reach(5.3f, -2.5f);
        Tap("Action P1");
        Assert.True(Shown("Lazer(Clone)"));
        Assert.Equal((3.5f - enemy.transform.position.x - 0.3f) / 8, GameObject.Find("Lazer(Clone)").transform.localScale.x, 0.003);
        Frames(2);
        Assert.Equal(8, enemy.health);
        Assert.False(Shown("Lazer(Clone)"));
    }

    [Fact]
    public void FactoryCyclesItsModesAndMakesABoxAfterItsReloadTime()
    {
        StartGame();
        Assert.Contains("AUTOGUN", Text("Factory Text"));
        foreach (string mode in new[] { "CANNON", "LAZER", "REPAIR" })
        {
            Reach(7.5f, -2.3f);
            Assert.Contains(mode, Text("Factory Text"));
        }
        Assert.True(Shown("Repair Mode") && !Shown("Autogun Mode"));
        Frames(90);
        Assert.False(Shown("Repair Box(Clone)"));
        Assert.True(Until(() => Shown("Repair Box(Clone)"), 20));
        Assert.Equal(new Vector3(5.5f, -3.5f, 0), GameObject.Find("Repair Box(Clone)").transform.position);
        Tap("Action P1");
        Assert.Contains("AUTOGUN", Text("Factory Text"));
    }

    [Fact]
    public void BoxIsPickedUpCarriedAndDropped()
    {
        StartGame();
        var box = Make(Boxes[0], 5.5f, 1.2f);
        Reach(6, 1.2f);
        Assert.Equal(box, P1.box);
        Input.SetAxis("Vertical P1", 1);
        Frames(20);
        Assert.Equal(P1.transform.position + new Vector3(0, .3f, 0), box.transform.position);
        Tap("Cancel P1");
        Assert.Null(P1.box);
        Vector3 dropped = box.transform.position;
        Frames(20);
        Assert.Equal(dropped, box.transform.position);
        Assert.True(P1.transform.position.y > dropped.y);
    }

    [Fact]
    public void AmmoBoxReloadsItsOwnTurretUpToItsMaximum()
    {
        StartGame();
        var autogun = Find<Turret>("Autogun Turret");
        var cannonBox = Make(Boxes[1], 5.5f, 1.2f);
        Reach(6, 1.2f);
        Reach(5.8f, 2.5f);
        Assert.Equal((100, cannonBox), (autogun.munitionCount, P1.box));
        Object.Destroy(cannonBox.gameObject);
        Make(Boxes[0], 5.5f, 1.2f);
        Reach(6, 1.2f);
        Reach(5.8f, 2.5f);
        Assert.Equal(200, autogun.munitionCount);
        Assert.True(P1.box == null);
    }

    [Fact]
    public void RepairBoxMendsATurretOrBarrierUnderThreeQuarters()
    {
        StartGame();
        var turret = Find<Turret>("Autogun Turret");
        var barrier = Find<Barrier>("Barrier 2");
        turret.Damage(10);
        var box = Make(Boxes[3], 5.5f, 1.2f);
        Reach(6, 1.2f);
        Reach(5.8f, 2.5f);
        Assert.Equal((30, box), (turret.health, P1.box));
        turret.Damage(1);
        Tap("Action P1");
        Assert.Equal(40, turret.health);
        Assert.True(P1.box == null);

        barrier.Damage(8);
        Make(Boxes[3], 5.5f, 1.2f);
        Reach(6, 1.2f);
        Reach(3.3f, 0.5f);
        Assert.Equal(30, barrier.health);
    }

    [Fact]
    public void EnemiesAndTheirBulletsDestroyBoxes()
    {
        StartGame();
        Box first = Make(Boxes[0], 0, 3.5f), second = Make(Boxes[1], 0, -4);
        Spawn("enemy01", -1, 3.5f);
        var shot = EnemyBullet(-1, -4);
        shot.transform.rotation = Quaternion.Euler(0, 0, 180);
        shot.mode = 1;
        Assert.True(Until(() => first == null && second == null, 100));
    }
}
