/*
 * Drifts the object each frame by _floatSpeed units per second along its own local axes, using
 * unscaled time unless IgnoreTimeScale is cleared.
 */
using UnityEngine;

public class FloatUp : MonoBehaviour
{
    [SerializeField]
    private Vector3     _floatSpeed;

    private float       _time;

    public bool         IgnoreTimeScale = true;

    private void Start()
    {
    }

    private void Update()
    {
        if ( IgnoreTimeScale )
        {
            _time = Time.unscaledDeltaTime;
        }
        else
        {
            _time = Time.deltaTime;
        }
        transform.Translate( _floatSpeed * _time );
    }
}
