/*
 * Plays a one-shot life-lost effect after Go is called. The object jitters in place for ShakeTime
 * seconds, then eases its local y rotation to 90 degrees and stops. Update drives the state
 * machine using the time source chosen by IgnoreTimeScale.
 */
using UnityEngine;

public class LifeLostAnimation : MonoBehaviour
{
    enum STATES
    {
        LIMBO,
        SHAKING,
        ROTATING,
        DONE
    }

    STATES _state;
    Vector3 _startPos;
    Vector3 _targetRotation;
    float _timeToStopShaking;
    /// <summary>
    /// Set by Go and read only in LIMBO, so calls after the animation has started have no effect.
    /// </summary>
    bool _go;
    public float ShakeTime = 1;
    bool _shake;

    public bool IgnoreTimeScale = true;
    float _time;
    float _deltaTime;

    public void Go()
    {
        _go = true;
    }

	void Start () 
    {
	
	}
	
	void Update () 
    {
        // Unscaled time keeps the effect running while Time.timeScale is 0.
        if(IgnoreTimeScale)
        {
            _time = Time.unscaledTime;
            _deltaTime = Time.unscaledDeltaTime;
        }
        else
        {
            _time = Time.timeSinceLevelLoad;
            _deltaTime = Time.deltaTime;
        }
        switch (_state)
        {
            case STATES.LIMBO:
                if (_go)
                {
                    _go = false;
                    _startPos = transform.position;
                    _timeToStopShaking = _time + ShakeTime;
                    _shake = true;
                    _state = STATES.SHAKING;
                }
                break;

            case STATES.SHAKING:
                if (_time < _timeToStopShaking)
                {
                    // Frames alternate between a random local offset of up to 0.1 per axis and a
                    // reset to the start position, so the jitter never accumulates.
                    if(_shake)
                    {
                        transform.Translate(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f), Space.Self);
                    }
                    else
                    {
                        transform.position = _startPos;
                    }
                    _shake = !_shake;
                }
                else
                {
                    transform.position = _startPos;
                    _targetRotation = transform.localRotation.eulerAngles;
                    _targetRotation.y = 90;
                    _state = STATES.ROTATING;
                }
                break;

            case STATES.ROTATING:
                // Each frame covers the fraction deltaTime*10 of the remaining angle, which is
                // about a sixth at 60 fps, giving an ease-out. The animation finishes within 1
                // degree of 90.
                Vector3 temp = Vector3.Lerp(transform.localRotation.eulerAngles, _targetRotation, _deltaTime * 10);
                transform.localRotation = Quaternion.Euler(temp);
                if(Mathf.Abs(temp.y - 90) < 1)
                {
                    _state = STATES.DONE;
                }
                break;
        }
	}
}
