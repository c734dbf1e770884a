/*
 * Plays surgeon mode until the retry menu. It checks the warning banner, that automatic power-ups
 * are off, and that each zombie has three flesh parts plus bones. It then checks that swiping a
 * bone splats, lowers the multiplier and costs lives, and reads back the stored high-score file.
 */
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class SurgeonTests : Play
{
    [Fact]
    public void ThreeFleshPartsAZombieAndBonesCostALife()
    {
        StartGame(TheGame.MODE.SURGEON);
        Assert.True(WaitFor(() => Screen().Contains("DontCutTheBones: DON'T CUT THE BONES!!!"), 8));
        Assert.False(Find<SpawnSettings>("PowerUpSettings").Automatic);

        GameObject head = WaitInView<Sliceable>("Bip001 Head");
        Sliceable[] parts = head.transform.parent.GetComponentsInChildren<Sliceable>();
        Assert.Equal(3, parts.Count(p => !p.IsBone));
        Assert.Equal("Bone", parts.First(p => p.IsBone).GetComponent<SkinnedMeshRenderer>().sharedMesh.name);

        ScoreManager score = Find<ScoreManager>("ScoreManager");
        score.Multiplier = 5;
        Sliceable bone = parts.First(p => p.IsBone && Host.InView(p.gameObject));
        Host.Swipe(bone.gameObject);
        Assert.True(Active("BoneSplat (Clone)"));
        Assert.True(Playing("ZOMBIE_MISS"));
        // Lives start at three and drop by one for each bone whose collider the swipe disabled, so
        // two cut bones would leave 1.
        Assert.Equal(3 - parts.Count(p => p.IsBone && !p.GetComponent<Collider>().enabled), ScoreManager.Lives);
        Assert.True(score.Multiplier < 5);

        Assert.True(WaitFor(() => Active("RetryMenu"), 120));
        string[] boards = File.ReadAllLines(Path.Combine(DataPath, "hs.dat"));
        Assert.Equal(new[] { "1", "3", "0", "0", "1", ScoreManager.Score.ToString() }, boards);
        NoErrors();
    }
}
