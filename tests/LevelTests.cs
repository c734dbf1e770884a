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
        Assert.Equal(new[] { 2, 1, 0, 1, 0, 0, 0, 0, 0, 0, 0 }, SliceStats.Targets);

        SliceStats.IncreaseStat(Sliceable.BODY_PART.HEAD);
        SliceStats.IncreaseStat(Sliceable.BODY_PART.HEAD);
        SliceStats.IncreaseStat(Sliceable.BODY_PART.PELVIS);
        SliceStats.IncreaseStat(Sliceable.BODY_PART.LEFT_UPPER_ARM);
        Assert.False(SliceStats.IsTargetReached());
        SliceStats.IncreaseStat(Sliceable.BODY_PART.RIGHT_UPPER_ARM);
        Assert.True(SliceStats.IsTargetReached());

        LevelManager.LoadCurrentLevel();
        Assert.False(SliceStats.IsTargetReached());
    }

    [Fact]
    public void EveryTenthLevelIsABossLevelAndPast99TheLastRepeats()
    {
        LevelManager.CurrentLevel = 30;
        LevelManager.LoadCurrentLevel();
        Assert.True(LevelManager.IsBossLevel);
        Assert.Equal(1, SliceStats.Targets[0]);

        LevelManager.CurrentLevel = 140;
        LevelManager.LoadCurrentLevel();
        Assert.False(LevelManager.IsBossLevel);
        Assert.Equal(Resources.Load<LevelDefinition>("Levels/Level0099").Heads, SliceStats.Targets[0]);
        Assert.Null(Resources.Load<LevelDefinition>("Levels/Level0100"));
    }
}
