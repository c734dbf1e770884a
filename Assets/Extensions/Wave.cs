/*
 * Passes a wave's Setup and per-frame Spawn on to every SpawnSettings found on this object or
 * under it. Start replaces the serialized array with that search, so Setup must run after Start.
 */
using UnityEngine;

public class Wave : MonoBehaviour {
	[SerializeField] private SpawnSettings[] _spawnSettings;
	
	public float Duration;
	public float DelayAfterWave;
	
	public bool Loop;
	
	void Start()
	{
		_spawnSettings = GetComponentsInChildren<SpawnSettings>();
	}
	
	#region Intro
	public void Setup()
	{
		var amount = _spawnSettings.Length;
		for (int i=0;i<amount;++i) {
			_spawnSettings[i].Setup();
		}
	}
	#endregion
	
	#region Update
	public void Spawn()
	{
		var amount = _spawnSettings.Length;
		for (int i=0;i<amount;++i) {
			_spawnSettings[i].Spawn();
		}
	}
	#endregion
}
