/*
 * Checks slicing in a running game by swiping at body parts found in view. A hit hides the part,
 * shows its top piece and the slash, plays sounds and scores, while a miss only plays the swipe
 * sound. Two tests drive one sleeping zombie directly through WakeUp, Die and GoneOffScreen, with
 * a few frames between calls.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class SlicingTests : Play
{
    [Fact]
    public void SwipeSlicesThePartOnceWithSlashAndSounds()
    {
        StartGame();
        GameObject head = WaitInView<Sliceable>("Bip001 Head");
        Host.Swipe(head);

        Assert.False(head.GetComponent<Collider>().enabled);
        Assert.False(head.GetComponent<Renderer>().enabled);
        Assert.True(GameObject.Find("Bip001 Head Top").GetComponent<Renderer>().enabled);
        Assert.True(Find<Renderer>("SlashEffect").enabled);
        Assert.True(Playing("LIMB_HIT"));
        Assert.True(Playing("SLICE"));
        Assert.True(ScoreManager.Score >= 101);
        Assert.Equal(1, ZombieSlicerNinjaCraft.SliceStats.SessionStats[0]);

        // A second swipe at the head, now with its collider disabled, must not raise the count
        // again.
        Host.Swipe(head);
        Assert.Equal(1, ZombieSlicerNinjaCraft.SliceStats.SessionStats[0]);
        NoErrors();
    }

    [Fact]
    public void SwipeThatMissesSlicesNothing()
    {
        StartGame();
        WaitInView<Sliceable>("Bip001 Head");
        Host.Swipe(GameObject.Find("Score"));
        Assert.Equal(0, ScoreManager.Score);
        Assert.False(Find<Renderer>("SlashEffect").enabled);
        Assert.False(Playing("LIMB_HIT"));
        Assert.True(Playing("SLICE"));
    }

    [Fact]
    public void AZombieWokenAgainCountsEachPartOffScreenOnce()
    {
        StartGame();
        StopWaves();
        // Takes the first zombie found asleep. Waves are stopped, so the game does not wake it in
        // the meantime.
        SpawnZombie zombie = Engine.SceneObjects().Select(go => go.GetComponent<SpawnZombie>()).First(z => z != null && z.IsSleeping());
        // The extra Sliceable child is expected last and is left out of the off-screen loop below,
        // so one part stays on screen and the zombie must stay awake with no life lost.
        Build.Obj("KeptPart", zombie.transform).AddComponent<Sliceable>();
        zombie.WakeUp();
        Engine.Frames(3);
        zombie.Die();
        Engine.Frames(2);
        zombie.WakeUp();
        Engine.Frames(3);
        int lives = ScoreManager.Lives;

        Sliceable[] parts = zombie.GetComponentsInChildren<Sliceable>();
        for (int i = 0; i < parts.Length - 1; i++) parts[i].GoneOffScreen();
        Engine.Frames(2);
        Assert.False(zombie.IsSleeping());
        Assert.Equal(lives, ScoreManager.Lives);
    }

    [Fact]
    public void AZombieToldToDieWhileWakingUpSleeps()
    {
        StartGame();
        StopWaves();
        SpawnZombie zombie = Engine.SceneObjects().Select(go => go.GetComponent<SpawnZombie>()).First(z => z != null && z.IsSleeping());
        zombie.WakeUp();
        Engine.Frame();
        zombie.Die();
        Engine.Frames(3);
        Assert.True(zombie.IsSleeping());
    }
}
