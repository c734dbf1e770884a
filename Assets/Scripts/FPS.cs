/*
 * Shows on-screen frame-rate figures from unscaled time: the current rate over the last five
 * frames, a count of five-frame windows below 25, and an average over up to 1000 frames.
 */
using UnityEngine;

public class FPS : MonoBehaviour
{
    private float   _timeStart;
    private int     _frames;
    private float   _fps;
    private float   _time;
    private int     _framesBelow;

    [SerializeField]
    private int     _totalFrames;
    private float   _totalTime;

    private void Start()
    {
        _frames = 0;
        _timeStart = Time.unscaledTime;

        _time = 0.0f;
    }

    private void Update()
    {
        _frames++;
        _totalFrames++;
        _time += Time.unscaledDeltaTime;
        _totalTime += Time.unscaledDeltaTime;
        if ( _frames >= 5 )
        {
            // E.g. five frames in 0.1 seconds give 50.
            _fps = _frames / _time;
            if ( _fps < 25.0f )
            {
                _framesBelow++;
            }
            _frames = 0;
            _time = 0.0f;
        }

        if ( _totalFrames > 1000 )
        {
            // Restarts the average from the latest frame alone, so it tracks recent performance.
            _totalFrames = 1;
            _totalTime = Time.unscaledDeltaTime;
        }
    }

    private void OnGUI()
    {
        GUI.Label( new Rect( 0f, 100f, 80f, 20f ), "FPS:" + _fps );
        GUI.Label( new Rect( 0f, 130f, 200f, 20f ), "Drops below 30 FPS: " + _framesBelow );
        GUI.Label( new Rect( 0f, 160f, 200f, 20f ), "AVERAGE FPS:" + ( ( float )_totalFrames / _totalTime ).ToString() );
    }
}
