/*
 * Keeps a fixed pool of prefab instances under this object and wakes sleeping ones at random
 * offsets, driven by a state machine in Update. Public calls such as Go, Stop, Pause, Resume and
 * Spawn only set flags or queue requests, and Update consumes them in the state that reads them,
 * so their effect lands on a later frame. The pool is built on the first Update. Each instance is
 * passed to the virtual InitializeObject hook, and sleeping objects report back through OnSleep.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ObjectSpawner : MonoBehaviour {

	public GameObject _prefab;

	public float _startDelay;
    /// <summary>
    /// Restored on each Go and by ResetSpawnInterval; MinSpawnInterval and MaxSpawnInterval bound
    /// the two step methods.
    /// </summary>
    public float InitialSpawnInterval = 2.0f;
    public float MinSpawnInterval = 1.0f;
    public float MaxSpawnInterval = 10.0f;

    private List<SpawnableObject> _activeObjects = new List<SpawnableObject>();
    public float InTheWayRange = 0.5f;
    public bool ManualMode = true;

    /// <summary>
    /// Pending manual spawn requests; every entry is true, so only the count matters.
    /// </summary>
    private List<bool> _spawnRequests = new List<bool>();

    /// <summary>
    /// In manual mode at most one request is tried per this many seconds, whether or not it
    /// succeeds.
    /// </summary>
    private float _timeBetweenSpawnRequests = 0.5f;

	private float _spawnInterval;

	[SerializeField]
	Vector3 _spawnRangeMin;
	[SerializeField]
	Vector3 _spawnRangeMax;

    public bool IgnoreInTheWay;

	/// <summary>
	/// Pool size; read only when the pool is built on the first Update, so later edits have no
	/// effect.
	/// </summary>
	public int _maxObjects;

	enum STATE
	{
		SPAWNING,
		COOLING_DOWN,
		INITIALIZING,
		PAUSED,
		STOPPED
	}

	float _timeToSpawn;

	SpawnableObject[] _pool;
	/// <summary>
	/// Starting in INITIALIZING builds the pool on the first Update.
	/// </summary>
	STATE _state = STATE.INITIALIZING;
	/// <summary>
	/// State to return to after PAUSED, captured by ChangeState.
	/// </summary>
	STATE _resumeState;

	/// <summary>
	/// Latched command flags, cleared by the state that handles them; a flag raised in a state that
	/// doesn't check it stays set until one does.
	/// </summary>
	bool _go;
	bool _pause;
	bool _resume;
	bool _stop;

    float _timeToHandleNextSpawnRequest;

    /// <summary>
    /// Also callable from the component's inspector context menu.
    /// </summary>
    [ContextMenu("SPAWN")]
    public void Spawn()
    {
        _spawnRequests.Add(true);
    }

	void Update () {

		switch (_state)
		{
			case STATE.INITIALIZING:
			{
				InitializePool();

                // Manual mode goes straight to SPAWNING and serves queued requests; otherwise the
                // spawner idles in STOPPED until Go.
                if (ManualMode)
                {
                    _timeToHandleNextSpawnRequest = Time.timeSinceLevelLoad;
                    _state = STATE.SPAWNING;
                }
                else
                {
                    _state = STATE.STOPPED;
                }
				
				break;
			}
			case STATE.STOPPED:
			{
				if (_pause)
				{
					_pause = false;
					ChangeState(STATE.PAUSED);
				}
				else if (_go)
				{
					_go = false;

					// The first automatic spawn comes _startDelay seconds after Go, and later ones
					// come _spawnInterval apart.
					_timeToSpawn = Time.timeSinceLevelLoad + _startDelay;
					_spawnInterval = InitialSpawnInterval;
					_state = STATE.SPAWNING;
				}

				break;
			}
			case STATE.SPAWNING:
			{
				if (_pause)
				{
					_pause = false;
					ChangeState(STATE.PAUSED);
				}
				else if (_stop)
				{
					_stop = false;
					PutEveryoneToSleep();

					_state = STATE.STOPPED;
				}
                else if (ManualMode)
                {
                    // A failed attempt (no sleeping object, or every try blocked) keeps the
                    // request queued, but the full gap still passes before the retry.
                    if (_spawnRequests.Count > 0 && Time.timeSinceLevelLoad >= _timeToHandleNextSpawnRequest)
                    {
                        _timeToHandleNextSpawnRequest = Time.timeSinceLevelLoad + _timeBetweenSpawnRequests;
                        if (SpawnObject())
                        {
                            _spawnRequests.RemoveAt(_spawnRequests.Count - 1);
                        }
                    }
                }
                else if (Time.timeSinceLevelLoad > _timeToSpawn && SpawnObject())
				{
					_state = STATE.COOLING_DOWN;
					_timeToSpawn = Time.timeSinceLevelLoad + _spawnInterval;
				}

				break;
			}
			case STATE.COOLING_DOWN:
			{
				_state = STATE.SPAWNING;
				break;
			}
			case STATE.PAUSED:
			{
				if (_resume)
				{
                    _resume = false;
					ResumeEveryone();

					ChangeState(_resumeState);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Only PAUSED has entry work: it records the state being left, drops any stale resume flag and
	/// pauses all pooled objects. Any other target just becomes the current state.
	/// </summary>
	void ChangeState(STATE newState)
	{
		switch (newState)
		{
			case STATE.PAUSED:
			{
				_resume = false;
				_resumeState = _state;
				PauseEveryone();
				break;
			}
		}

		_state = newState;
	}

	void PauseEveryone()
	{
		// Acts on every pooled object, sleeping or not.
		for (int i = 0; i < _pool.Length; ++i)
        {
            _pool[i].Pause();
        }
	}

	void ResumeEveryone()
	{
		for (int i = 0; i < _pool.Length; ++i)
        {
            _pool[i].Resume();
        }
	}

	/// <summary>
	/// Calls Die on every pooled object, active or already sleeping.
	/// </summary>
	void PutEveryoneToSleep()
	{
		for (int i = 0; i < _pool.Length; ++i)
        {
            _pool[i].Die();
        }
	}

	/// <summary>
	/// The prefab must carry a SpawnableObject component. Each instance is parented to the spawner
	/// and hooked to OnSleep before the subclass hook runs.
	/// </summary>
	void InitializePool()
	{
		_pool = new SpawnableObject[_maxObjects];

		for (int i = 0; i < _maxObjects; ++i)
		{
			GameObject obj = Instantiate(_prefab, gameObject.transform.position, gameObject.transform.rotation);
			obj.transform.parent = transform;
	
			_pool[i] = obj.GetComponent<SpawnableObject>();

            _pool[i].OnSleep += OnSleep;
			
			InitializeObject(_pool[i]);
		}
	}

	protected virtual void InitializeObject(SpawnableObject obj)
	{
	}

	void OnSleep(SpawnableObject obj)
	{
		_activeObjects.Remove(obj);
	}

	/// <summary>
	/// Scans the pool in order and stops at the first sleeping object that can be placed. Each
	/// sleeping candidate gets a fresh random x/y offset, with z unchanged. Unless IgnoreInTheWay
	/// is set, an overlap sphere of radius InTheWayRange on every layer except 23 must be empty;
	/// otherwise the next sleeping object is tried. Returns false when nothing could be placed.
	/// </summary>
	bool SpawnObject()
	{
		int length = _pool.Length;

		bool found = false;

		for (int i = 0; i < length && !found; ++i)
		{
			if (_pool[i].IsSleeping())
			{
				Vector3 pos = gameObject.transform.position;
				pos.x += UnityEngine.Random.Range(_spawnRangeMin.x, _spawnRangeMax.x);
				pos.y += UnityEngine.Random.Range(_spawnRangeMin.y, _spawnRangeMax.y);

                Collider[] colliders;
				
                if (!IgnoreInTheWay)
                {
					colliders = Physics.OverlapSphere(pos, InTheWayRange, ~(1 << 23));
                }
                else
                {
                    colliders = null;
                }

                if (colliders == null || colliders.Length == 0)
                {
                    _activeObjects.Add(_pool[i]);

                    _pool[i].transform.position = pos;
                    _pool[i].WakeUp();

                    found = true;
                }
			}
		}

		return found;
	}

	/// <summary>
	/// Subtracts step, so spawns come more often, clamped to MinSpawnInterval. From 2.0 with step
	/// 0.5 it becomes 1.5; from 1.2 the result 0.7 is not above 1.0, so it becomes 1.0.
	/// </summary>
	public void IncreaseSpawnInterval(float step)
	{
		if (_spawnInterval - step > MinSpawnInterval)
		{
			_spawnInterval -= step;
		}
		else
		{
			_spawnInterval = MinSpawnInterval;
		}
	}

    /// <summary>
    /// Adds step, so spawns come less often, clamped to MaxSpawnInterval. From 9.8 with step 0.5,
    /// 9.8 is not below 9.5, so it becomes 10.
    /// </summary>
    public void DecreaseSpawnInterval(float step)
    {
        if (_spawnInterval < MaxSpawnInterval - step)
        {
            _spawnInterval += step;
        }
        else
        {
            _spawnInterval = MaxSpawnInterval;
        }
    }

	public void ResetSpawnInterval()
	{
		_spawnInterval = InitialSpawnInterval;
	}

    /// <summary>
    /// Only takes effect from STOPPED, on a later Update.
    /// </summary>
    public void Go()
    {
    	_go = true;
    }

    public void Stop()
    {
    	_stop = true;
    }

    public void Pause()
    {
    	_pause = true;
    }

    public void Resume ()
    {
    	_resume = true;
    }
}
