/*
 * Eases an object from where it first stood toward _target, then holds and may return. The first
 * Update records the start position, and GoAtStart decides whether the move begins at once or
 * waits in IDLE for Go. Each moving frame covers _floatSpeed·delta of the remaining distance, and
 * within 0.1 units the object holds. Unless StayAtTarget is set, it returns after HoldTime,
 * snapping back (JumpBack) or easing back, and then idles. Go restarts the move from the start
 * position from any state.
 */
using UnityEngine;

public class FloatTo : MonoBehaviour
{
    [SerializeField]
    private float       _floatSpeed;

    public bool         IgnoreTimeScale = true;
    public bool         GoAtStart = true;
    public bool         StayAtTarget = true;
    public float        HoldTime = 1.0f;
    public bool         JumpBack = true;

    /// <summary>
    /// Public so a spawner can set the destination right after instantiating, before the first
    /// Update runs.
    /// </summary>
    [SerializeField]
    public Vector3      _target;

    private float       _time;
    private float       _timeToMoveBack;
    private bool        _reset;

    private Vector3     _startPos;

    [ContextMenu( "GO" )]
    public void Go()
    {
        _reset = true;
    }

    private enum STATE
    {
        LIMBO,
        MOVING_TO,
        HOLDING,
        MOVING_BACK,
        IDLE,
    };

    [SerializeField]
    private STATE       _state;

    private void Update()
    {
        switch ( _state )
        {
            case STATE.LIMBO:
            {
                // The position at the first Update becomes the fixed start for every restart and
                // return.
                _startPos = transform.position;

                if ( GoAtStart )
                {
                    ChangeState( STATE.MOVING_TO );
                }
                else
                {
                    _state = STATE.IDLE;
                }
            }
            break;

            case STATE.IDLE:
            {
                if ( _reset )
                {
                    _reset = false;
                    ChangeState( STATE.MOVING_TO );
                }
            }
            break;

            case STATE.MOVING_TO:
            {
                if ( _reset )
                {
                    _reset = false;
                    transform.position = _startPos;
                } 
                else if ( Vector3.Distance( _target, transform.position ) < 0.1f )
                {
                    ChangeState( STATE.HOLDING );
                }
                else
                {
                    if ( IgnoreTimeScale )
                    {
                        // Unscaled delta keeps the motion going while Time.timeScale is 0.
                        _time = Time.unscaledDeltaTime;
                    }
                    else
                    {
                        _time = Time.deltaTime;
                    }

                    // E.g. with _floatSpeed 5 at 60 fps each frame covers about 8% of the
                    // remaining distance, so the object slows as it approaches.
                    transform.Translate( ( _target - transform.position ) * _floatSpeed * _time, Space.World );
                }
            }
            break;

            case STATE.HOLDING:
            {
                if ( _reset )
                {
                    _reset = false;
                    ChangeState( STATE.MOVING_TO );
                }
                else if ( !StayAtTarget )
                {
                    if ( IgnoreTimeScale )
                    {
                        // Reads the same clock ChangeState used to compute _timeToMoveBack.
                        _time = Time.unscaledTime;
                    }
                    else
                    {
                        _time = Time.timeSinceLevelLoad;
                    }

                    if ( _time >= _timeToMoveBack )
                    {
                        // Set directly rather than through ChangeState, since MOVING_BACK needs no
                        // setup.
                        _state = STATE.MOVING_BACK;
                    }
                }
            }
            break;

            case STATE.MOVING_BACK:
            {
                if ( _reset )
                {
                    _reset = false;
                    transform.position = _startPos;
                    ChangeState( STATE.MOVING_TO );
                }
                else if ( JumpBack )
                {
                    transform.position = _startPos;
                    ChangeState( STATE.IDLE );
                }
                else if ( Vector3.Distance( _startPos, transform.position ) < 0.1f )
                {
                    ChangeState( STATE.IDLE );
                }
                else
                {
                    if ( IgnoreTimeScale )
                    {
                        _time = Time.unscaledDeltaTime;
                    }
                    else
                    {
                        _time = Time.deltaTime;
                    }

                    transform.Translate( ( _startPos - transform.position ) * _floatSpeed * _time, Space.World );
                }
            }
            break;
        }
    }

    private void ChangeState( STATE newState )
    {
        switch ( newState )
        {
            case STATE.MOVING_TO:
            {
                // Every entry into MOVING_TO snaps the object to its start, so a restart never
                // continues from mid-path.
                transform.position = _startPos;
            }
            break;

            case STATE.HOLDING:
            {
                if ( IgnoreTimeScale )
                {
                    _time = Time.unscaledTime;
                }
                else
                {
                    _time = Time.timeSinceLevelLoad;
                }

                // E.g. entering HOLDING at time 12.0 with HoldTime 1 schedules the return for
                // 13.0.
                _timeToMoveBack = _time + HoldTime;
            }
            break;
        }

        _state = newState;
    }
}
