/*
 * Plays level three, where the hand carries a red packet toward 大妹 and a press earns money by how
 * close the packet is. Selecting 第三关 loads "twopass" first, and the 3.1 s wait lets it hand over
 * to the 第三关 scene. Money starts at 100. Until steps 0.02 s at a time until Game3.distance is
 * below the bound, so each press happens at a chosen distance.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelThreeTests : Play
{
    public LevelThreeTests() => Run("call 选择关卡 第三关", "wait 3.1");

    static GameCenter3 Game3 => Find<GameCenter3>("GameCenter3");
    static Animator Woman => Find<Animator>("大妹");

    /// <summary>Plays frame by frame until the measured distance falls below <paramref name="below"/>.</summary>
    static void Until(float below)
    {
        while (Game3.distance >= below)
        {
            Run("wait 0.02");
        }
    }

    [Fact]
    public void SpaceAtAPerfectDistanceEarns200AndShowsPerfect()
    {
        Assert.Equal("第三关", Scene);
        Until(0.5f);
        Run("down Space", "wait 0.02", "up Space");
        // A press below 0.5 adds 200 to the starting 100.
        Assert.Equal(300, Game3.Money);
        Transform perfect = GameObject.Find("完美(Clone)").transform;
        Run("wait 0.4");
        // The 完美 popup is at scale 0.6 after 0.4 s and gone by 1.1 s.
        Assert.Equal(0.6f, perfect.localScale.x, 0.001);
        Run("wait 0.7");
        Assert.Null(GameObject.Find("完美(Clone)"));
    }

    [Theory]
    [InlineData(0.7f, 0)]
    [InlineData(0.6f, 100)]
    [InlineData(0.5f, 200)]
    public void ATouchEarnsByItsBand(float below, int earned)
    {
        Until(below);
        float distance = Game3.distance;
        Run("call GameCenter3 PressDown", "wait 0.1");
        Assert.Equal(100 + earned, Game3.Money);
        // When nothing is earned, the packet keeps approaching; when money is earned, it does not.
        Assert.Equal(earned == 0, Game3.distance < distance);
    }

    [Fact]
    public void AfterARefusalTheHandGoesBackAndTheNextPacketComesFaster()
    {
        Transform hand = Game3.Hand.transform;
        Until(0.6f);
        // A press in the 100 band is refused: she plays "refuse" at speed 1.5, and the packet
        // speed rises to 2.
        Run("call GameCenter3 PressDown", "wait 0.05");
        Assert.Equal("refuse", Woman.state);
        Assert.Equal(1.5f, Woman.speed);
        Assert.Equal(2, Game3.RedPacketSpeed);
        Run("wait 2.95");
        Assert.Equal(-5.95f, hand.position.x, 0.01);
        Run("wait 1");
        // 3 s after the refusal the hand is back at -5.95, and a second later it is about halfway
        // to -2.71: (-5.95 - 2.71) / 2 ≈ -4.33.
        Assert.Equal((-5.95f - 2.71f) / 2, hand.position.x, 0.1);

        Until(0.6f);
        Run("call GameCenter3 PressDown", "wait 0.05");
        Assert.Equal(2, Game3.nowlevel);
        Assert.Equal(2, Game3.RedPacketSpeed);
        // After the second refusal, nowlevel is 2, the packet speed stays 2, and speedscale is
        // 1.5.
        Assert.Equal(1.5f, Game3.speedscale);
    }

    [Fact]
    public void APacketThatReachesHerUnpressedEndsTheLevelWithTheMoney()
    {
        // state stays null until she reacts, and here that is when the unpressed packet reaches a
        // distance of about 0.4.
        while (Woman.state == null)
        {
            Run("wait 0.02");
        }
        Assert.Equal("get", Woman.state);
        Assert.Equal(0.4f, Game3.distance, 0.02);
        Assert.Equal(1, Woman.speed);
        Assert.False(Game3.Hand.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal("100元", GameObject.Find("钱数").GetComponent<Text>().text);
        Assert.Contains("sound 收钱", output.ToString());
        Run("wait 2.9");
        Assert.Equal(-5.95f, Game3.Hand.transform.position.x, 0.15);
        // The money text scales to 1.2 and the next level loads about 3.1 s after the packet is
        // received.
        Assert.Equal(1.2f, GameObject.Find("钱数").transform.localScale.x, 0.01);
        Run("wait 0.2");
        Assert.Equal("第四关", Scene);
    }

    [Fact]
    public void HerAnimationEventPlaysRefuse2()
    {
        Run("call 大妹 PlayNormal");
        Assert.Equal("refuse2", Woman.state);
    }
}
