using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's own scene "Main" through its typed commands.
public class GameTests
{
    readonly StringWriter m_Out = new StringWriter();

    public GameTests()
    {
        System.Console.SetOut(m_Out);
        Game.Start(1000, 800);
    }

    static void Play(params string[] commands)
    {
        foreach (string command in commands)
            Game.Run(command);
    }

    string[] Printed(params string[] prefixes) =>
        m_Out.ToString().Split('\n').Select(l => l.Trim()).Where(l => prefixes.Any(l.StartsWith)).ToArray();

    static T Get<T>(string name) where T : class => GameObject.Find(name).GetComponent<T>();
    static EnemyShip[] Ships => GameObject.Find("Enemies").GetComponentsInChildren<EnemyShip>();
    static bool Shows(int panel) => GameObject.Find("UI").transform.GetChild(panel).gameObject.active;

    static void AssertColor(float r, float g, float b, Color color)
    {
        Assert.Equal(r, color.r, 3);
        Assert.Equal(g, color.g, 3);
        Assert.Equal(b, color.b, 3);
    }

    // An asteroid put into Enemies as EnemyShip.Fire does, at a place and speed of the test's choosing.
    static Bullet Asteroid(float x, float y, float vx, float vy)
    {
        GameObject rock = GameObject.Instantiate(Resources.Load("Prefabs/Asteroid") as GameObject);
        rock.transform.SetParent(GameObject.Find("Enemies").transform);
        rock.transform.position = new Vector3(x, y, 0);
        rock.GetComponent<Rigidbody2D>().velocity = new Vector2(vx, vy);
        return rock.GetComponent<Bullet>();
    }

    [Fact]
    public void IntroSlidesEachPartRightwardsToItsDestination()
    {
        var intro = Get<dialogMover>("Intro");
        GameObject[] parts = { intro.Portrait, intro.Name, intro.nameShadow, intro.Dialog };
        float[] dests = { intro.destPortrait, intro.destName, intro.destNameShadow, intro.destDialog };
        float[] start = parts.Select(p => p.transform.position.x).ToArray();
        Play("wait 0.5");
        float[] halfway = parts.Select(p => p.transform.position.x).ToArray();
        Play("wait 6");
        for (int i = 0; i < parts.Length; i++)
        {
            Assert.InRange(halfway[i], start[i] + 1, dests[i]);
            Assert.InRange(parts[i].transform.position.x, dests[i] - 1, dests[i]);
        }
    }

    [Fact]
    public void DialogPartsWithEqualDestinationsAllSlide()
    {
        var mover = new GameObject("Outro").AddComponent<dialogMover>();
        GameObject[] parts = { mover.Portrait = new GameObject("P"), mover.Name = new GameObject("N"),
            mover.nameShadow = new GameObject("S"), mover.Dialog = new GameObject("D") };
        foreach (GameObject part in parts)
            part.transform.position = new Vector3(-300, 0, 0);
        Play("wait 1");
        Assert.All(parts, p => Assert.InRange(p.transform.position.x, -200, -1));
    }

    [Fact]
    public void DialogPartRightOfItsDestinationStaysPut()
    {
        GameObject dialog = Get<dialogMover>("Intro").Dialog;
        dialog.transform.position = new Vector3(300, -300, 0);
        Play("wait 1");
        Assert.Equal(300, dialog.transform.position.x);
    }

    [Fact]
    public void WavesWaitForTheIntroToEnd()
    {
        Play("wait 3");
        Assert.Empty(Ships);
        Play("skip", "wait 0.5");
        Assert.InRange(Assert.Single(Ships).transform.position.y, 200, 245);
    }

    [Theory]
    [InlineData(1000, 1000, 0, 0.1f, 1, 0.8f)]
    [InlineData(1600, 1000, 0.109375f, 0, 0.78125f, 1)]
    public void CameraLetterboxesNarrowAndPillarboxesWideWindows(int width, int height, float x, float y, float w, float h)
    {
        Game.Start(width, height);
        Rect rect = Get<Camera>("Main Camera").rect;
        Assert.Equal(new[] { x, y, w, h }, new[] { rect.x, rect.y, rect.width, rect.height }, (a, b) => System.Math.Abs(a - b) < 1e-4);
    }

    [Fact]
    public void PlayerShipFollowsTheMouse()
    {
        Play("move 700 500", "wait 0.04");
        Vector3 position = GameObject.Find("Player").transform.position;
        Assert.Equal((200f, 100f), (position.x, position.y));
    }

    [Fact]
    public void HoldingTheButtonPlaysGravitySoundsAndPullsShipsAndAsteroids()
    {
        Play("skip", "move 1000 650", "press", "wait 1.5");
        Assert.True(Ships[0].transform.position.x > 1);
        Bullet rock = Asteroid(0, -300, 0, 0);
        Play("wait 0.1", "release", "wait 0.1");
        Assert.True(rock.transform.position.x > 1 && rock.transform.position.y > -299);
        Assert.Equal(new[] { "sound: GravityOn", "animator: Gravity = True", "sound: GravityLoop (loops)", "sound: GravityOff", "animator: Gravity = False" },
            Printed("sound: Grav", "animator"));
    }

    [Fact]
    public void ShortClickPlaysGravityOnAlone()
    {
        Play("press", "wait 0.1", "release", "wait 1");
        Assert.Equal(new[] { "sound: GravityOn", "sound: GravityOff" }, Printed("sound:"));
    }

    [Fact]
    public void FiveWavesFollowEachOtherThenWinOnceNoAsteroidIsLeft()
    {
        Play("skip");
        foreach (int count in new[] { 1, 1, 1, 2, 3 })
        {
            Play("wait 0.1");
            Assert.Equal(count, Ships.Length);
            foreach (EnemyShip ship in Ships)
                ship.transform.position = new Vector3(5000, 0, 0);
        }
        Asteroid(0, 300, 0, 1000);
        Play("wait 0.1");
        Assert.False(Shows(2));
        Play("wait 1");
        Assert.True(Shows(2));
        Assert.Null(GameObject.Find("Enemies"));
        Assert.Equal(8, Printed("sound: Explosion").Length);
    }

    [Fact]
    public void EnemyShipFliesAtTheEarthFiringAtThePlayerEveryTwoSecondsAndDiesThere()
    {
        Play("skip", "move 950 780", "wait 2.1");
        EnemyShip ship = Ships[0];
        Vector3 position = ship.transform.position;
        Assert.Equal(0, position.x, 2);
        Assert.InRange(position.y, 190, 210);
        Rigidbody2D rock = Assert.Single(GameObject.Find("Enemies").GetComponentsInChildren<Rigidbody2D>(), b => b.GetComponent<Bullet>() != null);
        Assert.InRange(((Vector2)(rock.transform.position - ship.transform.GetChild(0).position)).magnitude, 0, 5);
        float aim = Mathf.Atan2(380 - position.y, 450 - position.x);
        Assert.Equal(aim, Mathf.Atan2(rock.velocity.y, rock.velocity.x), 2);
        Play("wait 2");
        Assert.Equal(2, GameObject.Find("Enemies").GetComponentsInChildren<Bullet>().Length);
        Play("wait 3.5");
        Assert.False(ship.gameObject.activeInHierarchy);
        Assert.Single(Printed("sound: Explosion"));
        Assert.True(Get<Image>("Earth").color.r > 0.3f);
    }

    [Fact]
    public void EnemyShipLosesWholePointsOfSpeedDifferenceTurningRedThenExplodes()
    {
        Play("skip", "wait 0.1");
        EnemyShip ship = Ships[0];
        Vector3 p = ship.transform.position;
        Bullet rock = Asteroid(p.x, p.y - 22, 0, ship.GetComponent<Rigidbody2D>().velocity.y + 0.15f);
        Play("wait 0.04");
        Assert.Equal(2, ship.m_HP);
        Assert.Equal(10, rock.m_HP);
        AssertColor(1, 2 / 3f, 2 / 3f, ship.GetComponent<Image>().color);
        Assert.Single(Printed("sound: Collision"));
        Asteroid(p.x + 22, p.y, -100, 0);
        Play("wait 0.04");
        Assert.False(ship.gameObject.activeInHierarchy);
        Assert.Single(Printed("sound: Explosion"));
    }

    [Fact]
    public void AsteroidBreaksAtZeroHpAndVanishesOnTheEarth()
    {
        Bullet still = Asteroid(-200, 200, 0, 0), moving = Asteroid(-215, 200, 20, 0), falling = Asteroid(0, 100, 0, -100);
        Play("wait 0.5");
        Assert.False(still.gameObject.activeInHierarchy || moving.gameObject.activeInHierarchy || falling.gameObject.activeInHierarchy);
        Assert.True(Get<Image>("Earth").color.r > 0.3f);
    }

    [Fact]
    public void EarthLosesColourPerHitAndEndsTheGameAtZero()
    {
        for (int hit = 1; hit <= 5; hit++)
        {
            Assert.False(Shows(1));
            Asteroid(0, 56, 0, -100);
            Play("wait 0.04");
            if (hit == 1)
                AssertColor(0.4f, 0.505f, 0.5f, Get<Image>("Earth").color);
        }
        Assert.True(Shows(1));
        Assert.Null(GameObject.Find("Enemies"));
    }

    [Fact]
    public void EarthHealsOnePointEveryTenSecondsAfterTheFirstHit()
    {
        for (int hit = 0; hit < 3; hit++)
        {
            Asteroid(0, 56, 0, -100);
            Play("wait 0.04");
        }
        Image earth = Get<Image>("Earth");
        AssertColor(0.8f, 0.315f, 0, earth.color);
        Play("wait 9.8");
        AssertColor(0.8f, 0.315f, 0, earth.color);
        Play("wait 0.3");
        AssertColor(0.6f, 0.41f, 0, earth.color);
        Play("wait 10");
        AssertColor(0.4f, 0.505f, 0.5f, earth.color);
    }

    [Fact]
    public void EarthAndPlayerIgnoreEachOther()
    {
        Play("move 100 100", "wait 0.1", "move 500 400", "wait 0.1");
        AssertColor(0.2f, 0.6f, 1, Get<Image>("Earth").color);
        Assert.Equal(3, Get<PlayerShip>("Player").m_HP);
    }

    [Fact]
    public void PlayerLosesTenHpPerWholePointOfSpeedDifferenceAndEndsTheGameAtZero()
    {
        Play("move 800 400", "wait 0.04");
        Asteroid(300, 22, 0, 0.25f);
        Play("wait 0.04");
        Assert.Equal(1, Get<PlayerShip>("Player").m_HP);
        Assert.False(Shows(1));
        Asteroid(300, -22, 0, -1);
        Play("wait 0.04");
        Assert.True(Shows(1));
        Assert.Null(GameObject.Find("Enemies"));
    }

    [Fact]
    public void RestartBuildsTheSceneAnewWithTheCursorHidden()
    {
        Assert.False(Cursor.visible);
        Play("skip", "move 800 400", "wait 0.1");
        Asteroid(300, 22, 0, 1);
        Play("wait 0.04");
        Assert.True(Shows(1));
        Cursor.visible = true;
        Play("restart");
        Assert.False(Shows(1));
        Assert.Equal(3, Get<PlayerShip>("Player").m_HP);
        Assert.Empty(Ships);
        Assert.NotNull(GameObject.Find("DialogEnder"));
        Assert.False(Cursor.visible);
    }
}
