/*
 * Animates one countdown digit: it hides its children, and on Go appears below, eases up to the
 * middle height and stays there for DisplayTime. It then raises OnMovingOut, eases upward and
 * hides again. After hiding it returns to WAITING, so the same digit can be started again.
 */
using UnityEngine;

public class CountDownDigit : MonoBehaviour
{
    public delegate void MovingOut();

    private enum STATES
    {
        LIMBO,
        WAITING,
        MOVING_IN,
        DISPLAYING,
        MOVING_OUT,
        DONE,
    };

    public float            Speed = 1.0f;
    public float            DisplayTime = 1.0f;

    /// <summary>
    /// Y positions for the start, display and end of the move; _middleY is not assigned, so the
    /// digit stops at its default of 0.
    /// </summary>
    private float           _startY = -2.0f;
    private float           _middleY;
    private float           _endY = 2.0f;

    private float           _timeToMoveOut;
    private Vector3         _targetPos = Vector3.zero;

    private Transform[]     _children;

    private STATES          _state;

    private bool            _go;

    public  MovingOut       OnMovingOut;

    [ContextMenu( "GO" )]
    public void Go()
    {
        _go = true;
    }

    private void Start()
    {
    }

    private void Update()
    {
        switch ( _state )
        {
            case STATES.LIMBO:
            {
                // GetComponentsInChildren includes this object's own Transform, which Hide and
                // Prepare skip so the root itself stays active.
                _children = GetComponentsInChildren<Transform>( true );
                Hide();

                _state = STATES.WAITING;
            }
            break;

            case STATES.WAITING:
            {
                if ( _go )
                {
                    _go = false;
                    Prepare();

                    _state = STATES.MOVING_IN;
                }
            }
            break;

            case STATES.MOVING_IN:
            {
                // Lerp by Speed·deltaTime closes that fraction of the remaining gap each frame, so
                // the motion slows near the target. At Speed 1 and 60 fps that is about 1.7% per
                // frame, roughly 5 seconds to get from 2 units away to within 0.01. Lerp clamps t
                // at 1, so a large step lands on the target at once.
                transform.position = Vector3.Lerp(
                    transform.position,
                    _targetPos,
                    Speed * Time.deltaTime );

                if ( Mathf.Abs( transform.position.y - _middleY ) < 0.01f )
                {
                    // Uses scaled time since level load, so the display pause stretches or freezes
                    // with Time.timeScale.
                    _timeToMoveOut = Time.timeSinceLevelLoad + DisplayTime;
                    _state = STATES.DISPLAYING;
                }
            }
            break;

            case STATES.DISPLAYING:
            {
                if ( Time.timeSinceLevelLoad >= _timeToMoveOut )
                {
                    if ( OnMovingOut != null )
                    {
                        OnMovingOut();
                    }

                    _targetPos.y = _endY;
                    _state = STATES.MOVING_OUT;
                }
            }
            break;

            case STATES.MOVING_OUT:
            {
                transform.position = Vector3.Lerp(
                    transform.position,
                    _targetPos,
                    Speed * Time.deltaTime );
                // The wider 0.5 tolerance ends the exit while the eased approach is still slowing
                // toward _endY.
                if ( Mathf.Abs( transform.position.y - _endY ) < 0.5f )
                {
                    _timeToMoveOut = Time.timeSinceLevelLoad + DisplayTime;
                    Hide();
                    _state = STATES.WAITING;
                }
            }
            break;
        }
    }

    private void Prepare()
    {
        Vector3     pos = transform.position;

        _targetPos = pos;
        _targetPos.y = _middleY;

        pos.y = _startY;
        transform.position = pos;

        for ( int cO = 0; cO < _children.Length; cO++ )
        {
            if ( _children[cO] != transform )
            {
                _children[cO].gameObject.SetActive( true );
            }
        }
    }

    private void Hide()
    {
        for ( int cO = 0; cO < _children.Length; cO++ )
        {
            if ( _children[cO] != transform )
            {
                _children[cO].gameObject.SetActive( false );
            }
        }
    }
}
