/*
 * Loads level definitions and checks the per-part slice targets. A target counts as reached only
 * when every part's count meets it. Every tenth level is a boss level, and from level 100 on,
 * level 99's definition is reused. The flow tests play a level to completion, through the loading
 * scene to the next one, and on to game over. They also fight a boss whose intro pauses slicing
 * and whose hit box rests between hits.
 */
using System.IO;
using System.Linq;
using Example;
using Ixrito.Language;
using UnityEngine;
using Xunit;
using ZombieSlicerNinjaCraft;

public class LevelTests : Play
{
    [Fact]
    public void TargetIsReachedOnlyWhenEveryCountMeetsIt()
    {
        LevelManager.CurrentLevel = 1;
        LevelManager.LoadCurrentLevel();
        Assert.False(LevelManager.IsBossLevel);
        // Targets are indexed by body part. Level 1 asks for two heads and one each of two other
        // parts.
        Assert.Equal(new[] { 2, 1, 0, 1, 0, 0, 0, 0, 0, 0, 0 }, SliceStats.Targets);

        SliceStats.IncreaseStat(Sliceable.BODY_PART.HEAD);
        SliceStats.IncreaseStat(Sliceable.BODY_PART.HEAD);
        SliceStats.IncreaseStat(Sliceable.BODY_PART.PELVIS);
        SliceStats.IncreaseStat(Sliceable.BODY_PART.LEFT_UPPER_ARM);
        // Two heads and the left arm are in. The right arm target is still unmet, and the pelvis
        // counts toward nothing.
        Assert.False(SliceStats.IsTargetReached());
        SliceStats.IncreaseStat(Sliceable.BODY_PART.RIGHT_UPPER_ARM);
        Assert.True(SliceStats.IsTargetReached());

        // Reloading the level clears the session counts.
        LevelManager.LoadCurrentLevel();
        Assert.False(SliceStats.IsTargetReached());
    }

    [Fact]
    public void EveryTenthLevelIsABossLevelAndPast99TheLastRepeats()
    {
        LevelManager.CurrentLevel = 30;
        LevelManager.LoadCurrentLevel();
        Assert.True(LevelManager.IsBossLevel);
        // A boss level asks for a single head.
        Assert.Equal(1, SliceStats.Targets[0]);

        LevelManager.CurrentLevel = 140;
        LevelManager.LoadCurrentLevel();
        // From level 100 on, level 99's definition is used, so the boss flag also follows level 99
        // and not 140 itself.
        Assert.False(LevelManager.IsBossLevel);
        Assert.Equal(Resources.Load<LevelDefinition>("Levels/Level0099").Heads, SliceStats.Targets[0]);
        Assert.Null(Resources.Load<LevelDefinition>("Levels/Level0100"));
    }

    // Swipes the parts the level still asks for until its targets are met.
    static void SliceTargets()
    {
        Assert.True(WaitFor(() =>
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                Sliceable part = go.GetComponent<Sliceable>();
                // Parts with their collider off are already sliced, and parts out of view can't be
                // swiped.
                if (part == null || !go.GetComponent<Collider>().enabled || !Host.InView(go)) continue;
                int i = (int)part.BodyPart;
                // Only parts still short of their target are swiped. Those moving at 3 or more are
                // skipped so the swipe lands. One swipe happens per poll, and the whole attempt is
                // given 90 seconds.
                if (SliceStats.SessionStats[i] < SliceStats.Targets[i] && go.GetComponent<Rigidbody>().velocity.magnitude < 3)
                {
                    Host.Swipe(go);
                    break;
                }
            }
            return SliceStats.IsTargetReached();
        }, 90));
    }

    [Fact]
    public void LevelsModeShowsTargetsCountsThemDownAndGoesToTheNextLevel()
    {
        Texts.CurrentLanguage = Texts.LANGUAGE.ENGLISH;
        Begin("selection_menu");
        Run("click Levels");
        Assert.True(WaitFor(() => Engine.CurrentScene == "game", 2));
        Run("wait 0.5");
        Assert.True(Active("LevelsIntro"));
        Assert.Contains("LevelNumber: LEVEL: 1", Screen());
        Run("wait 1");
        string screen = Screen();
        Assert.Contains("StatsHEADCount: 2", screen);
        Assert.Contains("StatsLEFT_UPPER_ARMCount: 1", screen);
        // Parts with no target are left out of the stats panel.
        Assert.DoesNotContain("StatsPELVISCount", screen);
        Run("wait 2");
        Assert.False(Active("LevelsIntro"));
        // Once the intro closes, the stats panel moves to (8, 1, 0).
        Assert.True(WaitFor(() => Vector3.Distance(GameObject.Find("StatsZombie").transform.position, new Vector3(8, 1, 0)) < 0.1f, 3));

        GameObject head = WaitInView<Sliceable>("Bip001 Head");
        Host.Swipe(head);
        // Each slice counts its part's target down, here from 2 to 1.
        Assert.Contains("StatsHEADCount: 1", Screen());
        SliceTargets();
        Assert.True(WaitFor(() => Active("LevelComplete"), 0.1f));
        Run("wait 0.5");
        int score = ScoreManager.Score;
        Assert.Contains("LevelComplete: LEVEL  COMPLETE!", Screen());
        // Slicing stays paused while the completion banner shows.
        Assert.True(Find<SliceController>("Slicer").Paused);

        // The next level is reached through the loading scene, and the score carries over into it.
        Assert.True(WaitFor(() => Engine.CurrentScene == "loading", 4));
        Assert.Equal(2, LevelManager.CurrentLevel);
        Assert.True(WaitFor(() => Engine.CurrentScene == "game", 2));
        Run("wait 0.1");
        Assert.Contains("LevelNumber: LEVEL: 2", Screen());
        Assert.Equal(score, ScoreManager.Score);

        // Running out of lives in levels mode submits to the levels board at index 1, not the
        // classic one.
        Assert.True(WaitFor(() => Active("RetryMenu"), 120));
        Assert.Equal(score, Leaderboards.GetHighScore(1));
        Assert.Equal(0, Leaderboards.GetHighScore(0));
        Run("click Retry");
        // Retry in levels mode starts again from level 1.
        Assert.Equal(1, LevelManager.CurrentLevel);
        NoErrors();
    }

    [Fact]
    public void TheBossIntroEndsByItsAnimationAndEachSliceHurtsItUntilItDies()
    {
        TheGame.GameMode = TheGame.MODE.LEVELS;
        LevelManager.CurrentLevel = 10;
        Begin("game");
        Boss boss = Find<Boss>("Boss");
        SliceController slicer = Find<SliceController>("Slicer");
        // Slicing stays paused through the intro animation. It is still paused at 1.5 s and free
        // by 2.1 s.
        Assert.True(slicer.Paused);
        Run("wait 1.5");
        Assert.True(slicer.Paused);
        Run("wait 0.6");
        Assert.False(slicer.Paused);
        Assert.True(Find<BossAI>("BossBody").enabled);
        Assert.True(Active("BossHealthBar"));

        Transform body = GameObject.Find("BossBody").transform;
        Vector3 start = body.localPosition;
        // The boss must both move and turn before the hit box is swiped.
        Assert.True(WaitFor(() => Vector3.Distance(body.localPosition, start) > 0.1f && body.localRotation.eulerAngles.y != 0, 8));

        GameObject hitBox = GameObject.Find("BossHitBox");
        Host.Swipe(hitBox);
        Assert.Equal(boss.MaxHealth - 1, boss.Health);
        Assert.Equal(1, Find<ScoreManager>("ScoreManager").Multiplier);
        // One hit costs one health and scores 10 at a multiplier of 1.
        Assert.Equal(10, ScoreManager.Score);
        Assert.True(Find<ParticleSystem>("BossHit0").isPlaying);
        Assert.Contains("ScorePopup (Clone): 10", Screen());
        // The hit box turns its collider off after a hit, so an immediate second swipe does no
        // damage.
        Assert.False(hitBox.GetComponent<Collider>().enabled);
        Host.Swipe(hitBox);
        Assert.Equal(boss.MaxHealth - 1, boss.Health);
        Run("wait 1");
        Assert.True(GameObject.Find("BossHealthBarFill").transform.localScale.x < 1);

        Assert.True(WaitFor(() =>
        {
            // Each poll swipes only when the hit box has re-armed, until health reaches 0.
            if (hitBox.GetComponent<Collider>().enabled) Host.Swipe(hitBox);
            return boss.Health == 0;
        }, 40));
        Assert.True(WaitFor(() => Active("LevelComplete"), 0.5f));
        Assert.False(Active("BossBody"));
        Assert.True(Find<ParticleSystem>("BossDeath").isPlaying);
        // Beating the boss on level 10 moves on to level 11.
        Assert.True(WaitFor(() => LevelManager.CurrentLevel == 11, 4));
        NoErrors();
    }
}
