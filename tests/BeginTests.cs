/*
 * Drives level one, the "begin" scene, and checks legs, walking, camera, timer, monster, menus and
 * timeScale by reading live scene objects after commands advance the game. Each test gets a new
 * instance, so the constructor's level call starts every test from a freshly loaded level. Boy,
 * Thigh and Panel look their objects up by name on every access, so they still work after a
 * restart or scene change. Walk feeds Q then W presses with waits; each step takes 0.7 s, which
 * the timing tests count on.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BeginTests : Play
{
    public BeginTests() => Run("call 选择关卡 第一关");

    static Player Boy => Find<Player>("童子");
    /// <summary>
    /// Child 1 is the Q leg and child 2 the W leg; the z value is the inspector-style angle, with
    /// -50 as the resting angle in these tests.
    /// </summary>
    static float Thigh(int child) => MyTools.GetInspectorRotationValueMethod(Boy.transform.GetChild(child)).z;
    /// <summary>
    /// Menu children used here: 0 is the Escape pause panel, 1 opens when the boy is caught, and 2
    /// opens when the level is passed.
    /// </summary>
    static GameObject Panel(int child) => GameObject.Find("菜单").transform.GetChild(child).gameObject;

    /// <summary>Each step lifts one leg for 0.25 s and lets it fall, Q then W.</summary>
    static void Walk(int steps)
    {
        for (int i = 0; i < steps; i++)
        {
            Run("down Q", "wait 0.25", "up Q", "wait 0.1", "down W", "wait 0.25", "up W", "wait 0.1");
        }
    }

    [Fact]
    public void KeysLiftALegAndItsFallPushesTheBoyOn()
    {
        Run("down Q", "wait 0.1");
        Assert.InRange(Thigh(1), 0, 120);
        Assert.Equal(-50, Thigh(2), 2);
        Run("up Q", "wait 0.1");
        Rigidbody2D body = Boy.GetComponent<Rigidbody2D>();
        // Expects the velocity a force of force*5 gives over one fixed step, Δv = F·dt/m; it is
        // checked to 3 decimals.
        Assert.Equal(Boy.force * 5 / body.mass * Time.fixedDeltaTime, body.velocity.x, 3);
        Run("wait 0.5");
        // Half a second after release, the lifted thigh has fallen back to -50.
        Assert.Equal(-50, Thigh(1), 1);

        Walk(8);
        float camera = GameObject.Find("Main Camera").transform.position.x;
        // After eight steps the camera has passed x = 1 and trails the boy by 4 to 5 units.
        Assert.InRange(camera, 1, Boy.transform.position.x - 4);
        Assert.InRange(Boy.transform.position.x - camera, 4, 5);
    }

    [Fact]
    public void TheThighStopsRisingAt120()
    {
        Run("down W", "wait 1");
        // Holding W for 1 s leaves the thigh at 130 and force at 168.
        Assert.Equal(130, Thigh(2), 2);
        Assert.Equal(168, Boy.force, 2);
    }

    [Theory]
    [InlineData(584, 2)]
    [InlineData(585, 1)]
    public void ATouchWorksTheLegOfItsHalf(int x, int lifted)
    {
        // Screen x 584 lifts leg 2 and 585 lifts leg 1, so the halves split between those two
        // pixels; 3 - lifted names the other leg (3 - 2 = 1).
        Run($"call 童子 PressDown {x} 300", "wait 0.2");
        Assert.True(Thigh(lifted) > 0);
        Assert.Equal(-50, Thigh(3 - lifted), 2);
        Run($"call 童子 PressUp {x} 300", "wait 0.5");
        Assert.Equal(-50, Thigh(lifted), 1);
        Assert.True(Boy.transform.position.x > 0.5f);
    }

    [Fact]
    public void TheTimerCountsTenthsUntilTheGameStops()
    {
        Run("wait 1");
        GameCenter center = DataBase.GC;
        // The timer may be off by up to 0.15 s from real time, and the label shows
        // GameTime.ToString() exactly.
        Assert.Equal(1, center.GameTime, 0.15);
        Assert.Equal(center.GameTime.ToString(), center.计时.text);
        center.GameStop = true;
        Run("wait 1");
        // Once GameStop is set, another second of play leaves the time near 1.
        Assert.InRange(center.GameTime, 0.9f, 1.15f);
    }

    [Fact]
    public void PassingTheOldHouseStopsTheGameAndLoadsLevelTwo()
    {
        GameCenter center = DataBase.GC;
        // 18 steps take about 12.6 s, which is enough to pass the old house.
        Walk(18);
        Assert.Equal("第二关", Scene);
        Assert.True(center.GameStop);
    }

    [Fact]
    public void TheMonsterCatchesABoyWhoStandsStill()
    {
        Transform monster = GameObject.Find("年兽").transform;
        Run("wait 0.5");
        // After 0.5 s: -10 + 10·(1 - e^-0.25) ≈ -10 + 10·0.221 ≈ -7.79, compared to one decimal
        // place.
        Assert.Equal(-10 + 10 * (1 - (float)System.Math.Exp(-0.25)), monster.position.x, 1);
        Run("wait 2.5");
        Assert.True(Panel(1).activeSelf);
        // The caught panel shows the stopped time, the game is frozen at timeScale 0, and the
        // monster ends 0 to 2 units behind the boy.
        Assert.Equal(DataBase.GC.GameTime.ToString(), Panel(1).transform.GetChild(2).GetChild(0).GetComponent<Text>().text);
        Assert.Equal(0, Time.timeScale);
        Assert.InRange(Boy.transform.position.x - monster.position.x, 0, 2);
    }

    [Theory]
    [InlineData(2.9f, true)]
    [InlineData(3.1f, false)]
    public void OnlyABoyWithin3InHeightIsCaught(float height, bool caught)
    {
        // With gravity off the set height holds; 2.9 is caught within 3 s but 3.1 is not.
        Boy.GetComponent<Rigidbody2D>().gravityScale = 0;
        Boy.transform.position = new Vector3(0, height, 0);
        Run("wait 3");
        Assert.Equal(caught, Panel(1).activeSelf);
    }

    [Fact]
    public void TheMonsterDashesAfter15SecondsThenBacksOff()
    {
        // Moving the old house to x = 100 keeps the walk from ending the level before the
        // monster's 15 s mark.
        GameObject.Find("老房子").transform.position = new Vector3(100, 0, 0);
        年兽 monster = Find<年兽>("年兽");
        // 21 steps take 14.7 s, just short of 15 s; 0.4 s more crosses it.
        Walk(21);
        Assert.False(monster.BeginClose);
        Run("wait 0.4");
        Assert.True(monster.BeginClose);
        Run("wait 1");
        Assert.True(monster.back);
    }

    [Fact]
    public void EscapePausesAndContinueResumes()
    {
        Run("wait 1", "down Escape", "wait 0.1", "up Escape", "wait 1");
        Assert.True(Panel(0).activeSelf);
        // The pause panel's text starts with the time at the pause, and GameTime does not advance
        // while paused.
        Assert.Equal("1", Panel(0).transform.GetChild(3).GetChild(0).GetComponent<Text>().text.Substring(0, 1));
        Assert.Equal(1, DataBase.GC.GameTime, 0.15);
        Run("call 菜单 Continue", "wait 0.5");
        Assert.False(Panel(0).activeSelf);
        // After Continue and 0.5 s, the timer reads about 1.5.
        Assert.Equal(1.5f, DataBase.GC.GameTime, 0.15);
    }

    [Fact]
    public void RestartPlaysTheLevelAfresh()
    {
        // Restart reloads "begin", so the timer counts from zero again and the boy is back at x =
        // 0.
        Run("wait 1", "down Escape", "wait 0.1", "up Escape", "call 菜单 Restart", "wait 0.5");
        Assert.Equal("begin", Scene);
        Assert.Equal(0.5f, DataBase.GC.GameTime, 0.15);
        Assert.Equal(0, Boy.transform.position.x);
    }

    [Fact]
    public void EscapeGoesToSelectAndTheNextLevelRuns()
    {
        Run("down Escape", "wait 0.1", "up Escape", "call 菜单 Escape");
        Assert.Equal("Select", Scene);
        Run("call 选择关卡 第一关", "wait 0.5");
        Assert.Equal(0.5f, DataBase.GC.GameTime, 0.15);
    }

    [Fact]
    public void APassedGameOpensItsPanelASecondLater()
    {
        GameObject.Find("菜单").GetComponent<BaseUi>().GamePass = false;
        // The pass panel is still hidden at 0.9 s and shown by 1.1 s, with timeScale 0.
        Run("wait 0.9");
        Assert.False(Panel(2).activeSelf);
        Run("wait 0.2");
        Assert.True(Panel(2).activeSelf);
        Assert.Equal(0, Time.timeScale);
    }
}
