/*
 * Copies this spawner's horizontal push range into each pooled object as the pool is built.
 * Ragdolls also get its random-range cache; an object with both components gets both settings.
 */
using UnityEngine;

public class LaunchSpawner : ObjectSpawner
{
    public float MinPushX;
    public float MaxPushX;
	public RandomRangeCacheFloat MyRandom;

	protected override void InitializeObject(SpawnableObject obj)
	{
		SpawnableRagdoll ragdoll = obj.GetComponent<SpawnableRagdoll>();

		if (ragdoll != null)
		{
			ragdoll.MinPushX = MinPushX;
			ragdoll.MaxPushX = MaxPushX;
			ragdoll.MyRandom = MyRandom;
		}

        SpawnablePowerUp powerUp = obj.GetComponent<SpawnablePowerUp>();

        if (powerUp != null)
        {
            powerUp.MinPushX = MinPushX;
            powerUp.MaxPushX = MaxPushX;
        }
	}
};
