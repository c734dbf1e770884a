/*
 * Wanders the boss inside a box, with position and yaw on two independent timers. Position hovers
 * for a random time between _hoverTimeMin and _hoverTimeMax, then picks a random point between
 * _minPos and _maxPos and travels there. Yaw waits a random interval, then picks a random angle
 * between _minAngle and _maxAngle and turns there. Both progress counters grow by Time.deltaTime,
 * so each move or turn takes about one second of scaled time, whatever the distance.
 */
using UnityEngine;

public class BossAI : MonoBehaviour
{
    private enum STATE
    {
        LIMBO,
        MOVING_TO_TARGET,
        HOVERING,
        SELECTING_NEW_TARGET,
    };

    [SerializeField]
    private Transform   _transform;

    [SerializeField]
    private Vector3     _minPos = new Vector3( -2.0f, 0.0f, -1.0f );
    [SerializeField]
    private Vector3     _maxPos = new Vector3( 2.0f, 0.0f, 1.0f );

    [SerializeField]
    private float       _minAngle = -25.0f;
    [SerializeField]
    private float       _maxAngle = 25.0f;

    private float       _sourceAngle;
    private float       _targetAngle;

    private Vector3     _sourcePos = Vector3.zero;
    [SerializeField]
    private Vector3     _targetPos = Vector3.zero;

    [SerializeField]
    private float       _hoverTimeMin = 1.0f;
    [SerializeField]
    private float       _hoverTimeMax = 3.0f;
    [SerializeField]
    private float       _rotationIntervalMin = 1.0f;
    [SerializeField]
    private float       _rotationIntervalMax = 3.0f;


    private float       _timeToSelectNewTargetPos;
    private float       _timeToSelectNewTargetAngle;
    private float       _movePercentage;
    private float       _turnPercentage;

    private bool        _rotating;

    [SerializeField]
    private STATE       _state;

    private void Update()
    {
        // _timeToSelectNewTargetAngle starts at 0, so the first turn begins on the first frame.
        if ( _rotating == false )
        {
            if ( Time.time >= _timeToSelectNewTargetAngle )
            {
                SelectTargetAngle();
                _rotating = true;
            }
        }
        else
        {
            _turnPercentage += Time.deltaTime;
            if ( _turnPercentage > 1.0f )
            {
                _turnPercentage = 0.0f;
                SetRotatingStartTime();
                _rotating = false;
            }
            else
            {
                RotateToTarget();
            }
        }

        switch ( _state )
        {
            case STATE.LIMBO:
            {
                // LIMBO is passed through once at start and schedules when the first hover ends.
                SetMovingStartTime();
                _state = STATE.HOVERING;
            }
            break;

            case STATE.HOVERING:
            {
                if ( Time.time >= _timeToSelectNewTargetPos )
                {
                    _state = STATE.SELECTING_NEW_TARGET;
                }
            }
            break;

            case STATE.SELECTING_NEW_TARGET:
            {
                SelectTargetPos();
                _state = STATE.MOVING_TO_TARGET;
            }
            break;

            case STATE.MOVING_TO_TARGET:
            {
                _movePercentage += Time.deltaTime;

                if ( _movePercentage >= 1.0f )
                {
                    SetMovingStartTime();
                    _state = STATE.HOVERING;
                }
                else
                {
                    MoveToTargetPos();
                }
            }
            break;
        }
    }

    private void SetMovingStartTime()
    {
        _timeToSelectNewTargetPos = Time.time + UnityEngine.Random.Range( _hoverTimeMin, _hoverTimeMax );
    }

    private void SelectTargetPos()
    {
        // Moves start from the current local position, so each one continues from wherever the
        // last stopped.
        _sourcePos = _transform.localPosition;

        _targetPos.x = UnityEngine.Random.Range( _minPos.x, _maxPos.x );
        // With the default bounds, y ranges from 0 to 0 and the boss keeps its height.
        _targetPos.y = UnityEngine.Random.Range( _minPos.y, _maxPos.y );
        _targetPos.z = UnityEngine.Random.Range( _minPos.z, _maxPos.z );

        _movePercentage = 0.0f;
    }

    private void MoveToTargetPos()
    {
        // Vector3.Slerp blends direction and length about the local origin, so the path arcs
        // around it instead of running straight when the two points lie in different directions.
        _transform.localPosition = Vector3.Slerp( _sourcePos, _targetPos, _movePercentage );
    }


    private void SetRotatingStartTime()
    {
        _timeToSelectNewTargetAngle = Time.time + UnityEngine.Random.Range( _rotationIntervalMin, _rotationIntervalMax );
    }

    private void SelectTargetAngle()
    {
        // eulerAngles gives 0..360, and LerpAngle takes the shorter way round, e.g. from 350 to 10
        // it turns 20 degrees rather than 340.
        _sourceAngle = _transform.localRotation.eulerAngles.y;
        _targetAngle = UnityEngine.Random.Range( _minAngle, _maxAngle );

        _turnPercentage = 0.0f;
    }

    private void RotateToTarget()
    {
        float   angle;
        angle = Mathf.LerpAngle( _sourceAngle, _targetAngle, _turnPercentage );
        // Only yaw is written; pitch and roll are reset to zero.
        _transform.localEulerAngles = new Vector3( 0.0f, angle, 0.0f );
    }
}
