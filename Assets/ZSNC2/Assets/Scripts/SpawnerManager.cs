/*
 * Queues spawn requests and releases them one at a time through child ObjectSpawners. Spawn(int)
 * only adds to a counter. Update takes one request once the level time passes the next handling
 * time, fires the spawner picked by _random and plays the launch sound, then waits 0.1 to 0.5
 * seconds. A request for 3 therefore launches three objects spread over about 0.2 to 1 second.
 * Pause and Resume pass through to every spawner found in Start.
 */
using UnityEngine;

public class SpawnerManager : MonoBehaviour {
	[SerializeField] private ObjectSpawner[] _spawners;
	[SerializeField] private RandomRangeCacheInt _random;
	private int _totalSpawners;
	
	// Use this for initialization.
	void Start () {
		// The true argument includes inactive children; the result replaces the serialized list.
		_spawners = GetComponentsInChildren<ObjectSpawner>(true);
		if (_spawners != null) {
			_totalSpawners = _spawners.Length;
			_spawned = new bool[_totalSpawners];
		} else {
			_totalSpawners = 0;
		}
	}
	
	public void Pause()
	{
		for (int i=0;i<_totalSpawners;++i) {
			_spawners[i].Pause();
		}
	}

	public void Resume()
	{
		for (int i=0;i<_totalSpawners;++i) {
			_spawners[i].Resume();
		}
	}

	private bool[] _spawned;
	[SerializeField] private int _spawnRequests;
	private float _timeToHandleNextSpawnRequest;
	private float _minTimeBetweenSpawnRequests=0.1f;
	private float _maxTimeBetweenSpawnRequests=0.5f;
	
	#region Update
	
	// Update is called once per frame
	void Update () {
		if (_spawnRequests > 0 && Time.timeSinceLevelLoad >= _timeToHandleNextSpawnRequest) {
			_spawnRequests--;
			
			Spawn ();
			
			_timeToHandleNextSpawnRequest = Time.timeSinceLevelLoad + Random.Range(_minTimeBetweenSpawnRequests, _maxTimeBetweenSpawnRequests);
		}
	}

	/// <summary>
	/// Inspector context-menu entries for queuing spawns by hand while testing.
	/// </summary>
	[ContextMenu("Spawn1")]
	public void Spawn1()
	{
		Spawn(1);
	}

	[ContextMenu("Spawn2")]
	public void Spawn2()
	{
		Spawn(2);
	}

	[ContextMenu("Spawn3")]
	public void Spawn3()
	{
		Spawn(3);
	}

	[ContextMenu("Spawn4")]
	public void Spawn4()
	{
		Spawn(4);
	}

	[ContextMenu("Spawn5")]
	public void Spawn5()
	{
		Spawn(7);
	}

	public void Spawn(int amount)
	{
		_spawnRequests += amount;
	}
	
	private void Spawn()
	{
		// The returned value is used directly as an index, so it must lie in 0 to
		// _totalSpawners-1.
		var spawner = _random.Value();
		_spawners[spawner].Spawn();
		SoundManager.Play(SoundManager.SOUND.LAUNCH);
	}
	
	/// <summary>
	/// Marks the requested spawner as used and returns it; if it is already used, claims the first
	/// unused one instead, or returns -1 when all are used. With flags [true, false, true], a
	/// request for 0 returns 1.
	/// </summary>
	private int SetFlag(int spawner)
	{
		var ret = 0;
		
		if (!_spawned[spawner]) {
			_spawned[spawner] = true;
			ret = spawner;
		} else {
			int sp = -1;
			for (int i = 0;i<_totalSpawners && sp == -1;++i) {
				if (!_spawned[i]) {
					_spawned[i] = true;
					sp = i;
				}
			}
			
			ret = sp;
		}
		
		return ret;
	}
	
	private void ClearFlags()
	{
		for (int i=0;i<_totalSpawners;++i) {
			_spawned[i] = false;
		}
	}
	#endregion
}
