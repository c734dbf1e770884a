/*
 * Plays a sequence of CountDownDigit objects one after another. Prepare subscribes to every
 * digit's OnMovingOut, Go starts the first digit, and each time the current digit starts moving
 * out the next one starts. With three digits, Go starts digit 0, its move-out starts 1, 1's starts
 * 2, and 2's move-out fires OnDone, so OnDone comes as the last digit begins to leave.
 */
using UnityEngine;

public class CountDown : MonoBehaviour
{
    public delegate void Done();

    private enum STATES
    {
        PREPARE,
        INITIALIZED,
        MOVING_IN,
        DONE,
    };

    [SerializeField]
    private GameObject[]    _objects;
    private int             _currentObject;
    private STATES          _state;

    private bool            _activateDigit;

    private bool            _go;

    public Done             OnDone;


    public void Go()
    {
        _go = true;
    }

    private void OnMovedOut()
    {
        _activateDigit = true;
    }

    private void Prepare()
    {
        for ( int cO = 0; cO < _objects.Length; cO++ )
        {
            // Every entry in _objects must carry a CountDownDigit component, or GetComponent
            // returns null here.
            _objects[cO].GetComponent<CountDownDigit>().OnMovingOut += OnMovedOut;
        }
    }

    private void OnDestroy()
    {
        for ( int cO = 0; cO < _objects.Length; cO++ )
        {
            _objects[cO].GetComponent<CountDownDigit>().OnMovingOut -= OnMovedOut;
        }
    }

    private void Start()
    {
    }

    private void Update()
    {
        switch ( _state )
        {
            case STATES.PREPARE:
            {
                Prepare();
                _state = STATES.INITIALIZED;
            }
            break;

            case STATES.INITIALIZED:
            {
                // Go may be called before PREPARE has run; the flag waits until the state reaches
                // INITIALIZED.
                if ( _go )
                {
                    _go = false;
                    _activateDigit = true;
                    _state = STATES.MOVING_IN;
                }
            }
            break;

            case STATES.MOVING_IN:
            {
                if ( _activateDigit )
                {
                    _activateDigit = false;

                    if ( _currentObject >= _objects.Length )
                    {
                        if ( OnDone != null )
                        {
                            OnDone();
                        }
                        _state = STATES.DONE;
                    }
                    else
                    {
                        _objects[_currentObject].GetComponent<CountDownDigit>().Go();
                    }
                    _currentObject++;
                }
            }
            break;

            case STATES.DONE:
            {
            }
            break;
        }
    }
}
