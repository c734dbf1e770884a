/*
 * Bumps the object a short way and lets it ease back. Push stores a request, and Update moves the
 * object out to origin + direction.normalized * Distance. It then returns to the origin and snaps
 * there. A push arriving mid-move redirects the motion but keeps the first origin.
 */
using UnityEngine;

public class Nudge : MonoBehaviour
{
    enum STATE
    {
        LIMBO,
        IDLE,
        MOVING_OUT,
        MOVING_BACK
    }

    Vector3 _origin;
    Vector3 _target;
    Vector3 _direction;
    STATE _state;
    bool _push;

    public float Distance = 1;
    public float Speed = 1;
    public float ReturnSpeed = 1;

	void Start () {
	
	}

    [ContextMenu("NUDGE")]
    void Test()
    {
        Push(new Vector3(0, 1, 0));
    }

    public void Push(Vector3 direction)
    {
        _push = true;
        _direction = direction;
    }

    void Update()
    {
        switch(_state)
        {
            // LIMBO only delays by one frame before pushes are accepted.
            case STATE.LIMBO:
                _state = STATE.IDLE;
                break;

            case STATE.IDLE:
                if (_push)
                {
                    _push = false;
                    // The origin is captured only here, so pushes made during a move aim from the
                    // same rest point and the object does not drift.
                    _origin = transform.position;
                    ChangeState(STATE.MOVING_OUT);
                }
                break;

            case STATE.MOVING_OUT:
                if(_push)
                {
                    _push = false;
                    ChangeState(STATE.MOVING_OUT);
                }
                else
                {
                    // Lerp by Speed*deltaTime covers that fraction of the remaining gap each
                    // frame, an ease-out; with Speed 1 at 60 fps this is about 1/60 per frame.
                    transform.position = Vector3.Lerp(transform.position, _target, Speed * Time.deltaTime);
                    
                    if (Vector3.Distance(transform.position, _target) < 0.1f)
                    {
                        ChangeState(STATE.MOVING_BACK);
                    }
                }
                break;

            case STATE.MOVING_BACK:
                if (_push)
                {
                    _push = false;
                    ChangeState(STATE.MOVING_OUT);
                }
                else
                {
                    transform.position = Vector3.Lerp(transform.position, _origin, ReturnSpeed * Time.deltaTime);
                    if (Vector3.Distance(transform.position, _origin) < 0.01f)
                    {
                        ChangeState(STATE.IDLE);
                    }
                }
                break;
        }
    }

    void ChangeState(STATE newState)
    {
        switch(newState)
        {
            case STATE.IDLE:
                // Snapping removes the small gap left by the 0.01 return threshold.
                transform.position = _origin;
                break;

            case STATE.MOVING_OUT:
                // A zero direction normalizes to zero, which makes the target equal the origin.
                _target = _origin + _direction.normalized * Distance;
                break;
        }

        _state = newState;
    }
}
