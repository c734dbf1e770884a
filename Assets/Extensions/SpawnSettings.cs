/*
 * Requests random-sized spawn batches from a SpawnerManager on a timer. Setup arms the first batch
 * StartDelay seconds after the current level time. Each later Spawn call that finds that time
 * reached asks for MinAmount to MaxAmount items, then picks the next time MinInterval to
 * MaxInterval seconds ahead. SpawnerSettings is the plain serializable form that is driven from
 * outside. The SpawnSettings component can also push FleshParts to a ScoreManager and, when
 * Automatic, runs itself from Start and Update.
 */
using UnityEngine;

[System.Serializable]
public class SpawnerSettings  {
	public SpawnerManager Spawner;
	public float StartDelay;
	public float MinInterval;
	public float MaxInterval;
	public int MinAmount;
	public int MaxAmount;
	
	private float _timeToSpawn;
	
	public void Setup()
	{
		_timeToSpawn = StartDelay + Time.timeSinceLevelLoad;
	}
	
	public void Spawn()
	{
		// MaxAmount of zero or less switches spawning off. The +1 makes the integer Random.Range
		// include MaxAmount, so 2 and 3 give 2 or 3.
		if ((MaxAmount > 0) && Time.timeSinceLevelLoad >= _timeToSpawn) {
			Spawner.Spawn (Random.Range (MinAmount, MaxAmount + 1));
	
			_timeToSpawn = Time.timeSinceLevelLoad + Random.Range (MinInterval, MaxInterval);
		}
	}
}

[System.Serializable]
public class SpawnSettings : MonoBehaviour {
	[SerializeField] private ScoreManager _scoreManager;
	
	
	public SpawnerManager Spawner;
	public float StartDelay;
	public float MinInterval;
	public float MaxInterval;
	public int MinAmount;
	public int MaxAmount;
	
	public bool Automatic;
	public int FleshParts = 11;
	
	private float _timeToSpawn;

	public void Setup()
	{
		if (_scoreManager != null) {
			_scoreManager.FleshParts = FleshParts;
		}
		_timeToSpawn = StartDelay + Time.timeSinceLevelLoad;
	}
	
	public void Spawn()
	{
		if ((MaxAmount > 0) && Time.timeSinceLevelLoad >= _timeToSpawn) {
			Spawner.Spawn (Random.Range (MinAmount, MaxAmount + 1));
			
			_timeToSpawn = Time.timeSinceLevelLoad + Random.Range (MinInterval, MaxInterval);
		}
	}
	
	public void Start()
	{
		if (Automatic) {
			Setup();
		}
	}
	
	public void Update()
	{
		if (Automatic) {
			Spawn();
		}
	}
}
