/*
 * Forces a golden limb onto the zombie, slices the head and then that limb, and follows the three
 * gold bones that pop out. The test checks that the bones arm after a delay. A bone sliced while
 * the multiplier is 3 doubles it and adds the doubled value to the score. One sliced at 0 leaves
 * the multiplier at 0 and shows a miss. Any bone left alone disappears in time.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class GoldenLimbTests : Play
{
    [Fact]
    public void TheGoldenLimbPopsGoldThatDoublesTheMultiplier()
    {
        StartGame();
        // A chance of 1 gives every zombie a golden limb.
        Game.ZombieRagdoll.GetComponent<GoldenLimbs>().ChanceForGoldenLimb = 1;
        GameObject head = WaitInView<Sliceable>("Bip001 Head");
        StopWaves();
        GoldenLimbs golden = head.transform.parent.GetComponent<GoldenLimbs>();
        // The private index picks which of the zombie's golden limbs was chosen.
        GoldenLimb limb = Build.Get<GoldenLimb[]>(golden, "_limbs")[Build.Get<int>(golden, "_limb")];
        Host.Swipe(head);
        Host.Swipe(limb.transform.parent.gameObject);
        ScoreManager score = Find<ScoreManager>("ScoreManager");
        Assert.True(score.Multiplier >= 2);

        BonusSliceable[] gold = Engine.SceneObjects().Select(g => g.GetComponent<BonusSliceable>()).Where(b => b != null).ToArray();
        Assert.Equal(3, gold.Length);
        Assert.Null(gold[0].transform.parent);
        // The bones start loose in the scene and unarmed, and their colliders turn on within 0.6
        // s.
        Assert.False(gold[0].GetComponent<Collider>().enabled);
        Run("wait 0.6");
        Assert.True(gold[0].GetComponent<Collider>().enabled);
        Sliceable[] parts = head.transform.parent.GetComponentsInChildren<Sliceable>();
        Assert.True(WaitFor(() => parts.All(p => p.transform.position.y < -7), 3));

        // Doubling 3 gives 6. That 6 is both the new multiplier and the score added.
        int multiplier = score.Multiplier = 3;
        int before = ScoreManager.Score;
        Host.Swipe(gold[0].gameObject);
        Assert.Equal(2 * multiplier, score.Multiplier);
        Assert.Equal(before + 2 * multiplier, ScoreManager.Score);
        Assert.Equal(1, Build.Get<int>(score, "_goldBones"));
        Assert.True(Playing("GOLD_BONE_HIT"));
        Assert.True(Active("GoldHit (Clone)"));
        Assert.True(gold[0] == null);

        // Doubling 0 still gives 0, and that slice counts as a miss.
        score.Multiplier = 0;
        Host.Swipe(gold[1].gameObject);
        Assert.Equal(0, score.Multiplier);
        Assert.True(Active("GoldMiss (Clone)"));

        // The third bone, never sliced, is gone by the time 4.5 s have passed.
        Run("wait 4.5");
        Assert.True(gold[2] == null);
        NoErrors();
    }
}
