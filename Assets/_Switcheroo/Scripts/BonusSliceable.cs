/*
 * A sliceable bonus object that blinks for half a second, then enables its renderer and collider
 * for 4.5 seconds before destroying itself. Slice only sets a flag, and the next awake-state
 * Update handles the hit. With an active multiplier it spawns a hit effect that floats toward the
 * multiplier display and doubles the multiplier; otherwise it spawns a miss effect. It then
 * submits a score, counts a gold bone, plays a sound and destroys itself.
 */
using UnityEngine;
using Ixrito.RightSlice;

public class BonusSliceable : MonoBehaviour, Ixrito.RightSlice.ISliceable
{
    private enum STATE
    {
        WAKING,
        AWAKE,
        DESTROYED
    }

    /// <summary>
    /// When true, timing uses real time, so the bonus still blinks and expires while Time.timeScale
    /// is slowed or zero.
    /// </summary>
    public bool IgnoreTimeScale = true;

    private float _wakeTime = 0.5f;
    private float _blinkTime = 0.1f;
    private float _lifeTime = 4.5f;

    /// <summary>
    /// Absolute deadlines, measured on the clock chosen by IgnoreTimeScale.
    /// </summary>
    private float _timeToWake;
    private float _timeToBlink;
    private float _timeToDie;
    private bool _sliced;

    private Renderer _renderer;
    private Collider _collider;
    public GameObject HitPrefab;
    public GameObject MissPrefab;

    private ScoreManager _scoreManager;

    private float _time;

    private STATE _state;
    // Use this for initialization
    void Start()
    {
        if (IgnoreTimeScale)
        {
            // This clock choice must match the one in Update, because every deadline is compared
            // against it.
            _time = Time.unscaledTime;
        }
        else
        {
            _time = Time.timeSinceLevelLoad;
        }

        _timeToWake = _time + _wakeTime;
        _timeToBlink = _time + _blinkTime;

        _renderer = GetComponent<Renderer>();
        _collider = GetComponent<Collider>();

        // Requires a scene object named ScoreManager that carries a ScoreManager component.
        _scoreManager = GameObject.Find("ScoreManager").GetComponent<ScoreManager>();
    }

    // Update is called once per frame
    void Update()
    {
        switch (_state)
        {
            case STATE.WAKING:
                if (IgnoreTimeScale) _time = Time.unscaledTime;
                else _time = Time.timeSinceLevelLoad;
                if (_time >= _timeToWake)
                {
                    _renderer.enabled = true;
                    _collider.enabled = true;
                    _timeToDie = _time + _lifeTime;
                    _state = STATE.AWAKE;
                }
                else if (_time >= _timeToBlink)
                {
                    // Toggles visibility every 0.1 s, giving roughly four toggles before the 0.5 s
                    // wake-up, which takes priority.
                    _renderer.enabled = !_renderer.enabled;
                    _timeToBlink = _time + _blinkTime;
                }
                break;

            case STATE.AWAKE:
                // A slice that arrives while waking stays in the flag and is handled on the first
                // awake frame.
                if (_sliced)
                {
                    _sliced = false;
                    _state = STATE.DESTROYED;

                    // The multiplier is doubled only when it is already above zero; otherwise the
                    // miss effect is shown.
                    if (_scoreManager.Multiplier > 0)
                    {
                        FloatTo fillArc = Instantiate(HitPrefab, transform.position, Quaternion.identity).GetComponentInChildren<FloatTo>();
                        fillArc._target = _scoreManager.GoldLimbMultiplierTargetPos.transform.position;
                        _scoreManager.DoubleMultiplier();
                    }
                    else
                    {
                        Instantiate(MissPrefab, transform.position, Quaternion.identity);
                    }

                    _scoreManager.SubmitScore(1, false);

                    _scoreManager.IncreaseGoldBoneCount();

                    SoundManager.Play(SoundManager.SOUND.GOLD_BONE_HIT);

                    Destroy(gameObject);
                }
                else
                {
                    if (IgnoreTimeScale) _time = Time.unscaledTime;
                    else _time = Time.timeSinceLevelLoad;
                    if (_time >= _timeToDie)
                    {
                        Destroy(gameObject);
                    }
                }
                break;
        }
    }

    public void Slice(Vector3 nearStart, Vector3 nearEnd, Vector3 farStart, Vector3 farEnd)
    {
        // Only records the slice; the slice geometry is not used.
        _sliced = true;
    }
}
