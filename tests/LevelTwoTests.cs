/*
 * Plays level two, where an arm swings back and forth, a press charges a throw, and the
 * firecracker's landing breaks the nearest target. Angle reads the arm's inspector-style z. Throw
 * waits for the arm to swing below -70, then presses, holds and releases through direct calls. The
 * tests trace swing timing, the landing formula, the target range, the break effects, and the
 * route through "twopass" to level three.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class LevelTwoTests : Play
{
    public LevelTwoTests() => Run("call 选择关卡 第二关");

    static Transform Arm => GameObject.Find("手").transform;
    static float Angle => MyTools.GetInspectorRotationValueMethod(Arm).z;

    /// <summary>Waits for the arm to swing down near -75, then charges for <paramref name="hold"/> seconds and throws.</summary>
    static void Throw(float hold)
    {
        while (Angle > -70)
        {
            Run("wait 0.02");
        }
        Run("call 手 PressDown", $"wait {hold}", "call 手 PressUp");
    }

    [Fact]
    public void TheArmSwingsBetweenMinus75And75AndHoldsStillWhileCharging()
    {
        Run("wait 1");
        Assert.Equal(-5, Angle, 2.0);
        Run("wait 1.5");
        // At 70°/s from -75 the arm reaches 75 after about 2.14 s and comes back, so at 2.5 s it
        // is at 75 - (175 - 150) = 50.
        Assert.Equal(75 - (2.5 * 70 - 150), Angle, 3.0);
        Run("call 手 PressDown");
        float held = Angle;
        Run("wait 0.5");
        Assert.Equal(held, Angle);
    }

    [Fact]
    public void AThrowFliesToStartPlusDirectionTimesPowerTimes3TimesAngleOver15()
    {
        Run("wait 0.3", "call 手 PressDown", "wait 0.5");
        float z = Angle;
        // Power is read while charging: the arm's y scale above 0.5, times 60, times the fixed
        // step.
        float power = (Arm.localScale.y - 0.5f) * 60 * Time.fixedDeltaTime;
        Run("call 手 PressUp");
        while (GameObject.Find("鞭炮(Clone)") == null)
        {
            Run("wait 0.02");
        }
        Transform bullet = GameObject.Find("鞭炮(Clone)").transform;
        Vector3 start = bullet.position, landing = start;
        Assert.False(Arm.GetChild(1).gameObject.activeSelf);
        // Records each frame's position until the bullet is destroyed; Unity's bool conversion
        // turns false then, so landing holds the last position.
        while (bullet)
        {
            landing = bullet.position;
            Run("wait 0.02");
        }
        // The direction is z + 75 in radians; at z = -75 it is 0, so the throw goes along +x for
        // power·3·5.
        float r = (z + 75) * Mathf.PI / 180;
        Assert.Equal(start.x + Mathf.Cos(r) * power * 3 * Mathf.Abs(z) / 15, landing.x, 0.05);
        Assert.Equal(start.y + Mathf.Sin(r) * power * 3 * Mathf.Abs(z) / 15, landing.y, 0.05);
        // Arm child 1 is hidden while the throw flies and is shown again after it lands.
        Assert.True(Arm.GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void ALandingBreaksTheNearestTargetWithin2AndShowsTheBlast()
    {
        Throw(0.5f);
        Run("wait 1.2");
        Assert.Null(GameObject.Find("水缸"));
        Assert.Equal("(5.00, -3.00, -3.11)", GameObject.Find("破水缸(Clone)").transform.position.ToString());
        Assert.NotNull(GameObject.Find("爆炸(Clone)"));
        Run("wait 0.2");
        Assert.Null(GameObject.Find("爆炸(Clone)"));

        // A 0.05 s charge falls short and leaves the other two targets standing.
        Throw(0.05f);
        Run("wait 1.4");
        Assert.NotNull(GameObject.Find("木桶"));
        Assert.NotNull(GameObject.Find("牛粪"));
    }

    [Fact]
    public void HoldingPastFullPowerThrowsOnceAndTheArmSwingsOnUntilTheRelease()
    {
        Run("call 手 PressDown", "wait 6");
        // Exactly one "距离:" line shows that holding for 6 s threw only once; the arm then swings
        // even before the release.
        Assert.Single(Regex.Matches(output.ToString(), "距离:"));
        float held = Angle;
        Run("wait 0.1");
        Assert.NotEqual(held, Angle);
        Run("call 手 PressUp", "call 手 PressDown", "wait 0.5");
        Assert.True(Arm.localScale.y > 0.6f);
    }

    [Fact]
    public void AChargeStartedWhileTheLastThrowFliesKeepsItsPower()
    {
        Run("call 手 PressDown", "wait 0.5", "call 手 PressUp", "wait 0.3");
        // The second press comes 0.3 s after the first release, while that throw may still be in
        // flight; its 1.2 s charge still knocks out 木桶.
        Run("call 手 PressDown", "wait 1.2", "call 手 PressUp", "wait 1.75");
        Assert.Null(GameObject.Find("木桶"));
    }

    [Theory]
    [InlineData(6, -3, "水缸")]
    [InlineData(8, -2, "木桶")]
    [InlineData(5, -1, "水缸")]
    [InlineData(5, -0.9f, null)]
    public void TheNearestLiveTargetCountsOnlyWithin2(float x, float y, string hit)
    {
        // (5, -1) still finds 水缸 but (5, -0.9) finds nothing, so the 2-unit limit falls between
        // those two points.
        目标物 target = Arm.GetComponent<手>().GetNearest(new Vector3(x, y, 0));
        Assert.Equal(hit, target?.gameObject.name);
    }

    [Fact]
    public void EachTargetBreaksItsOwnWay()
    {
        Run("call 水缸 破坏", "call 木桶 破坏", "call 牛粪 破坏", "wait 0.5");
        Transform vat = GameObject.Find("破水缸(Clone)").transform;
        for (int i = 0; i < 5; i++)
        {
            // Of the vat's five shards, the first three fly right and the last two do not.
            Assert.Equal(i < 3, vat.GetChild(i).GetComponent<Rigidbody2D>().velocity.x > 0);
        }
        // After 0.5 s the broken barrel is near -2 + 2·0.75·0.25·10 = 1.75, and by 1.1 s it is
        // back at -2.
        Assert.Equal(-2 + 2 * 0.75f * 0.25f * 10, GameObject.Find("破木桶(Clone)").transform.position.y, 0.2);
        Assert.NotNull(GameObject.Find("s粪便"));
        Assert.NotNull(GameObject.Find("屏粪"));
        Run("wait 0.6");
        Assert.Equal(-2, GameObject.Find("破木桶(Clone)").transform.position.y, 0.05);
    }

    [Fact]
    public void ClearingEveryTargetLeadsThroughTwopassToLevelThree()
    {
        // These three holds hit the three targets in turn, and each throw gets 1.3 s to land.
        foreach (float hold in new[] { 0.5f, 0.95f, 1.4f })
        {
            Throw(hold);
            Run("wait 1.3");
        }
        Assert.Equal("twopass", Scene);
        Run("wait 3");
        Assert.Equal("第三关", Scene);
    }
}
