/*
 * Plays level four, where a broom throws rubbish on an arc toward the foot and a Space kick near
 * the 踢点 spot scores by distance. Foot, Spot and FirstRubbish look their objects up on every
 * access. FirstRubbish takes the first active object with a rubbish component. Until first waits
 * for any rubbish to exist, then steps 0.02 s at a time until that rubbish is closer to the spot
 * than the bound, so each kick lands at a chosen distance. Sounds, ids and scene loads are checked
 * in the text the game writes to output.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelFourTests : Play
{
    public LevelFourTests() => Run("call 选择关卡 第四关");

    static jiao Foot => Find<jiao>("脚");
    static Transform Spot => GameObject.Find("踢点").transform;
    static Transform FirstRubbish => Host.Active().First(g => g.GetComponent<rubbish>() != null).transform;

    /// <summary>Plays frame by frame until the first rubbish is nearer the kick spot than <paramref name="below"/>.</summary>
    static Transform Until(float below)
    {
        // First would throw on an empty sequence, so this loop waits for the first sweep to
        // produce rubbish.
        while (!Host.Active().Any(g => g.GetComponent<rubbish>() != null))
        {
            Run("wait 0.02");
        }
        Transform rubbish = FirstRubbish;
        while (Vector3.Distance(rubbish.position, Spot.position) >= below)
        {
            Run("wait 0.02");
        }
        return rubbish;
    }

    [Fact]
    public void EachTimeGetsASweepThatThrowsRubbishAndTheMusicStarts()
    {
        Transform broom = GameObject.Find("扫把").transform;
        Run("wait 0.75");
        // The music has not started within the first 0.75 s.
        Assert.DoesNotContain("sound 音乐", output.ToString());
        Transform rubbish = Until(100);
        Assert.Contains("sound 音乐", output.ToString());
        Assert.Equal(-24.97f, MyTools.GetInspectorRotationValueMethod(broom).z, 0.01);
        // Compared as two-decimal strings: on the frame it appears, the rubbish sits at the
        // broom's first child.
        Assert.Equal(broom.GetChild(0).position.ToString(), rubbish.position.ToString());
        Run("wait 0.15");
        Assert.InRange(MyTools.GetInspectorRotationValueMethod(broom).z, -12, -6);
    }

    [Fact]
    public void RubbishFliesToTheFootOnAnArcIn1Second()
    {
        Transform rubbish = Until(100);
        Vector3 start = rubbish.position, end = Foot.transform.GetChild(0).position;
        Run("wait 0.5");
        // Halfway through the 1 s flight the rubbish is within 0.3 of the midpoint raised by 5,
        // the top of the arc.
        Vector3 top = (start + end) / 2 + new Vector3(0, 5, 0);
        Assert.InRange(Vector3.Distance(top, rubbish.position), 0, 0.3f);
        Run("wait 0.55");
        Assert.InRange(Vector3.Distance(end, rubbish.position), 0, 0.01f);
    }

    [Fact]
    public void AKickNearTheSpotScoresAndSendsTheRubbishToTheBin()
    {
        // Getting below 1.3 puts the kick in the 200-point band.
        Transform rubbish = Until(1.3f);
        Run("down Space", "wait 0.02");
        Assert.Equal("踢", Foot.GetComponent<SpriteRenderer>().sprite.name);
        Run("up Space", "wait 0.02");
        Assert.Equal("脚", Foot.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(200, Foot.score);
        Assert.Equal("分数:200", Foot.highscore.text);
        Assert.NotNull(GameObject.Find("加分(Clone)"));
        Run("wait 0.5");
        Assert.InRange(rubbish.localScale.x, 0.2f, 0.9f);
        Run("wait 0.5");
        Assert.Contains("sound 7600", output.ToString());
        // Unity's bool conversion is false for a destroyed object, so this checks the rubbish is
        // gone about 1 s after the kick.
        Assert.False(rubbish);
    }

    [Theory]
    [InlineData(3, 0)]
    [InlineData(1.9f, 100)]
    [InlineData(1.3f, 200)]
    public void AKickScoresByItsDistance(float below, int score)
    {
        Transform rubbish = Until(below);
        Run("down Space", "wait 0.02", "up Space", "wait 0.5");
        Assert.Equal(score, Foot.score);
        // Only a kick that scores nothing leaves the rubbish landing on the foot point; a scoring
        // kick sends it away.
        Assert.Equal(score == 0, Vector3.Distance(rubbish.position, Foot.transform.GetChild(0).position) < 0.01f);
    }

    [Fact]
    public void After109RandomRubbishTheFuEndsTheGameWithTheScore()
    {
        GameObject end = Foot.EndScore.gameObject;
        while (!end.activeSelf)
        {
            Run("wait 0.1");
        }
        // Collects, in order, the output lines that are a bare integer; the run must print -1 109
        // times and then 4.
        string[] ids = Regex.Matches(output.ToString(), @"^-?\d+$", RegexOptions.Multiline).Select(m => m.Value).ToArray();
        Assert.Equal(Enumerable.Repeat("-1", 109).Append("4"), ids);
        Assert.Equal("分数:0", Foot.EndScore.text);
        Assert.True(GameObject.Find("福(Clone)").transform.localScale.x > 1);
        Run("wait 2");
        Assert.Equal("Select", Scene);
    }

    [Fact]
    public void TheAudioCenterPlaysSoundsThatGoAndMusicThatStays()
    {
        AudioCenter audio = Find<AudioCenter>("AudioCenter");
        Run("wait 0.1");
        // Both calls run in the same frame, and each writes its own "sound 7600" line.
        Host.Frame(() =>
        {
            audio.PlaySound("7600");
            audio.PlayBackGround("7600");
        });
        Assert.Equal(2, Regex.Matches(output.ToString(), "sound 7600").Count);
        Run("wait 4.9");
        // The one-shot SoundFx object is still present at 4.9 s and gone 0.1 s later, while
        // BackGround remains.
        Assert.NotNull(GameObject.Find("SoundFx"));
        Run("wait 0.1");
        Assert.Null(GameObject.Find("SoundFx"));
        Assert.NotNull(GameObject.Find("BackGround"));
    }
}
