/*
 * Checks power-ups in a high-score game. Launch asks the power-up spawners for one until a clone
 * is in view and slow enough to swipe. The tests then slice it, leave it to fall, or block its
 * launch spot with a box. Timings run on wait commands, and waves are stopped where other launched
 * bodies would get in the way.
 */
using System.Collections.Generic;
using Example;
using UnityEngine;
using Xunit;

public class PowerUpTests : Play
{
    static GameObject Launch(SpawnerManager launcher)
    {
        GameObject powerUp = null;
        Assert.True(WaitFor(() =>
        {
            // Spawns only while none is in view, so polling every frame for up to 8 seconds
            // doesn't launch a new power-up each frame.
            if (Host.FindInView("PowerUp (Clone)") == null) launcher.Spawn(1);
            powerUp = Host.FindInView("PowerUp (Clone)");
            return Slow(powerUp);
        }, 8));
        return powerUp;
    }

    [Fact]
    public void SlicedPowerUpsGiveTheWideBladeOrSlowMotionForFiveSeconds()
    {
        StartGame();
        SliceController slicer = Find<SliceController>("Slicer");
        SpawnerManager launcher = Find<SpawnerManager>("PowerUpSpawners");
        Run("wait 6");
        StopWaves();
        Run("wait 4");
        HashSet<string> seen = new HashSet<string>();
        GameObject powerUp = Launch(launcher);
        // The test doesn't choose which effect a power-up gives, so it keeps launching and slicing
        // until the slow-motion branch and the blade branch have each run at least once.
        while (seen.Count < 2)
        {
            Host.Swipe(powerUp);
            Assert.True(Playing("POWER_PICKUP"));
            Assert.True(Active("PowerUpHit (Clone)"));
            Run("wait 0.1");
            if (Time.timeScale < 1)
            {
                seen.Add("slow");
                Assert.Equal(0.1f, Time.timeScale);
                // The fixed step shrinks with the time scale: 0.1 times Unity's usual 0.02 gives
                // 0.002, compared to five decimal places.
                Assert.Equal(0.002f, Time.fixedDeltaTime, 5);
                Assert.Contains("SlowMoTimer: 00:04", Screen());
                Run("wait 4");
                Assert.Equal(0.1f, Time.timeScale);
                Run("wait 1");
                Assert.Equal(1, Time.timeScale);
                Assert.False(Active("SlowMoTimer"));
            }
            else
            {
                seen.Add("blade");
                Assert.Equal(0.25f, slicer.Radius);
                Assert.Contains("BladeTimer: 00:04", Screen());
                Input.mousePosition = new Vector3(300, 200, 0);
                Input.SetMouseButton(true);
                Run("wait 0.1");
                Assert.True(Active("SpinningBlade"));
                // While the mouse is held, the spinning blade sits at the world point under the
                // cursor, five units in front of the camera.
                Assert.Equal(Camera.main.ScreenToWorldPoint(new Vector3(300, 200, 5)), GameObject.Find("SpinningBlade").transform.position);
                Input.SetMouseButton(false);
                Run("wait 0.1");
                Assert.False(Active("SpinningBlade"));
                Run("wait 5");
                Assert.Equal(0.05f, slicer.Radius);
                Assert.False(Active("BladeTimer"));
            }
            powerUp = Launch(launcher);
        }
        NoErrors();
    }

    [Fact]
    public void TheRoundLaunchesPowerUpsAndAnUnslicedOneSleepsOnTheFloor()
    {
        StartGame();
        Find<ScoreManager>("ScoreManager").Invincible = true;
        Run("wait 19");
        Assert.Null(Host.FindInView("PowerUp (Clone)"));
        GameObject powerUp = WaitInView("PowerUp (Clone)", 5);
        // An unsliced power-up comes to rest without giving any effect, so the time scale and
        // slicer radius stay at their defaults.
        Assert.True(WaitFor(() => powerUp.GetComponent<SpawnablePowerUp>().IsSleeping(), 10));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0.05f, Find<SliceController>("Slicer").Radius);
    }

    [Fact]
    public void ALaunchAskedForWhileItsSpotIsBlockedComesWhenTheSpotIsFree()
    {
        StartGame();
        StopWaves();
        Run("wait 3");
        GameObject block = Build.Obj("Block", null, 0, -7.5f);
        Build.Box(block, 5, 2, 2);
        Find<SpawnerManager>("PowerUpSpawners").Spawn(1);
        Run("wait 1");
        Object.Destroy(block);
        Assert.NotNull(WaitInView("PowerUp (Clone)", 3));
    }
}
