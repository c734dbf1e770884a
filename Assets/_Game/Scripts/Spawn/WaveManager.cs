/*
 * Runs a per-frame state machine that plays the child Wave components in order. Go, Stop, Pause
 * and Resume only raise flags, and Update clears each flag in the state that handles it. The first
 * Update collects the waves, then waits for Go. Each wave is set up and spawned every frame until
 * its duration ends, optionally followed by a delay, and the run ends after the last wave or on
 * Stop. Pause and resume go to the target spawner, and to the decoy and power-up spawners when
 * those are assigned.
 */
using UnityEngine;

public class WaveManager : MonoBehaviour
{
    /// <summary>
    /// LIMBO is the default value, so the first Update does the one-time wave collection.
    /// </summary>
    private enum STATE
    {
        LIMBO,
        IDLE,
        PREPARING_NEXT_WAVE,
        RIDING_WAVE,
        WAITING,
        DONE,
        PAUSED
    }

    [SerializeField]
    private Wave[] _waves;
    [SerializeField]
    private SpawnerManager _targetSpawner;
    [SerializeField]
    private SpawnerManager _decoySpawner;
    [SerializeField]
    private SpawnerManager _powerUpSpawner;

    private int _totalWaves;
    public int _currentWaveIndex;
    private Wave _currentWave;
    private float _timeToMoveToNextWave;

    /// <summary>
    /// A flag raised in a state that ignores it stays set until a state handles it; e.g. Pause
    /// called while WAITING takes effect on the first RIDING_WAVE frame of the next wave.
    /// </summary>
    private bool _go;
    private bool _stop;
    private bool _pause;
    private bool _resume;

    private STATE _state;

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

    public void Resume()
    {
        _resume = true;
    }

    private void PauseSpawners()
    {
        // The target spawner is called without a null check, so it must be assigned; the decoy and
        // power-up spawners are optional.
        _targetSpawner.Pause();
        if (_decoySpawner != null) _decoySpawner.Pause();
        if (_powerUpSpawner != null) _powerUpSpawner.Pause();
    }

    private void ResumeSpawners()
    {
        _targetSpawner.Resume();
        if (_decoySpawner != null) _decoySpawner.Resume();
        if (_powerUpSpawner != null) _powerUpSpawner.Resume();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        switch (_state)
        {
            case STATE.LIMBO:
                // Replaces the serialized array with the child Wave components found at runtime.
                _waves = GetComponentsInChildren<Wave>();
                _totalWaves = _waves.Length;
                _currentWaveIndex = 0;
                _state = STATE.IDLE;
                break;

            case STATE.IDLE:
                if (_go)
                {
                    _go = false;
                    _state = STATE.PREPARING_NEXT_WAVE;
                }
                break;

            case STATE.PREPARING_NEXT_WAVE:
                // Reaching the wave count ends the run; with no child waves, the first Go leads
                // straight to DONE.
                if (_currentWaveIndex >= _totalWaves)
                {
                    _state = STATE.DONE;
                }
                else
                {
                    _currentWave = _waves[_currentWaveIndex];
                    // The deadline is absolute level time: a 10-second wave set up at 30 s ends at
                    // 40 s.
                    _timeToMoveToNextWave = _currentWave.Duration + Time.timeSinceLevelLoad;
                    _currentWave.Setup();
                    _state = STATE.RIDING_WAVE;
                }
                break;

            case STATE.RIDING_WAVE:
                if (_stop)
                {
                    _stop = false;
                    _state = STATE.DONE;
                }
                else if (_pause)
                {
                    _pause = false;
                    PauseSpawners();
                    _state = STATE.PAUSED;
                }
                else
                {
                    // A looping wave never takes this branch, so it keeps spawning until Stop or
                    // Pause.
                    if (!_currentWave.Loop && Time.timeSinceLevelLoad >= _timeToMoveToNextWave)
                    {
                        // The index moves on before the optional delay, so WAITING later prepares
                        // the following wave.
                        _currentWaveIndex++;
                        if (_currentWave.DelayAfterWave > 0)
                        {
                            // E.g. a 3-second delay after a wave ending at 40 s starts the next
                            // wave at 43 s.
                            _timeToMoveToNextWave = Time.timeSinceLevelLoad + _currentWave.DelayAfterWave;
                            _state = STATE.WAITING;
                        }
                        else
                        {
                            _state = STATE.PREPARING_NEXT_WAVE;
                        }
                    }
                    else
                    {
                        // Spawn runs on every frame that isn't stopping, pausing or finishing the
                        // wave.
                        _currentWave.Spawn();
                    }
                }
                break;

            case STATE.PAUSED:
                // The wave deadline is not moved while paused, so time spent here counts toward
                // the wave's duration.
                if (_resume)
                {
                    _resume = false;
                    ResumeSpawners();
                    _state = STATE.RIDING_WAVE;
                }
                break;

            case STATE.WAITING:
                if (Time.timeSinceLevelLoad >= _timeToMoveToNextWave)
                {
                    _state = STATE.PREPARING_NEXT_WAVE;
                }
                break;

            case STATE.DONE:
                break;
        }
    }
}
