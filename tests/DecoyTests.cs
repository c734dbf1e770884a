/*
 * Checks the decoy animals a spawner sends in. Slicing one plays its hit sound and effect, costs a
 * life, resets the multiplier and removes it. One left alone just falls asleep without costing a
 * life.
 */
using Example;
using UnityEngine;
using Xunit;

public class DecoyTests : Play
{
    [Fact]
    public void SlicingAnAnimalCostsALifeAndTheCombo()
    {
        StartGame();
        // Starting the multiplier at 3 makes its reset to 0 visible.
        Find<ScoreManager>("ScoreManager").Multiplier = 3;
        Find<SpawnerManager>("AnimalSpawners").Spawn(1);
        GameObject animal = WaitInView<FluffySlicable>("Bip001 Fluffy Spine", 5);
        Host.Swipe(animal);
        Assert.True(Playing("ANIMAL_HIT"));
        Assert.True(Active("AnimalHit (Clone)"));
        Assert.Equal(2, ScoreManager.Lives);
        Assert.Equal(0, Find<ScoreManager>("ScoreManager").Multiplier);
        // The == null check uses Unity's overload, so it is true once the sliced animal has been
        // destroyed.
        Assert.True(animal == null);
        NoErrors();
    }

    [Fact]
    public void AnAnimalLetFallJustSleeps()
    {
        StartGame();
        Find<SpawnerManager>("AnimalSpawners").Spawn(1);
        GameObject animal = WaitInView<FluffySlicable>("Bip001 Fluffy Spine", 5);
        // The spawned animal's root sits two parents above the spine bone.
        SpawnFluffyAnimal root = animal.transform.parent.parent.GetComponent<SpawnFluffyAnimal>();
        Assert.True(WaitFor(() => root.IsSleeping(), 10));
        Assert.Equal(3, ScoreManager.Lives);
    }
}
