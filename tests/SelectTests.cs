/*
 * Checks that each level button loads its scene, sets the target frame rate to 60, and writes
 * "scene <name>"; 第一关 loads "begin" and 第三关 loads "twopass".
 */
using UnityEngine;
using Xunit;

public class SelectTests : Play
{
    [Theory]
    [InlineData("第一关", "begin")]
    [InlineData("第二关", "第二关")]
    [InlineData("第三关", "twopass")]
    [InlineData("第四关", "第四关")]
    public void EachButtonLoadsItsScene(string button, string scene)
    {
        Run("call 选择关卡 " + button);

        Assert.Equal(scene, Scene);
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Contains("scene " + scene, output.ToString());
    }
}
