/*
 * Shows all child renderers for LifeTime seconds after ShowSplat is called, then hides them; the
 * request is latched as a flag and handled in Update.
 */
using UnityEngine;

public class Splat : MonoBehaviour
{
    enum STATE
    {
        HIDDEN,
        VISIBLE
    }

    void Start()
    {
        _renderers = GetComponentsInChildren<Renderer>();
    }

    float _timeToHide;
    bool _show;
    public float LifeTime = 5;

    Renderer[] _renderers;

    STATE _state;

    void Update()
    {
        switch(_state)
        {
            case STATE.HIDDEN:
                if(_show)
                {
                    _show = false;
                    for (int i = 0; i < _renderers.Length; i++)
                    {
                        _renderers[i].enabled = true;
                    }
                    // Uses time since level load, so the countdown follows Time.timeScale.
                    _timeToHide = Time.timeSinceLevelLoad + LifeTime;
                    _state = STATE.VISIBLE;
                }
                break;

            case STATE.VISIBLE:
                if (Time.timeSinceLevelLoad >= _timeToHide)
                {
                    for (int i = 0; i < _renderers.Length; i++)
                    {
                        _renderers[i].enabled = false;
                    }
                    _state = STATE.HIDDEN;
                }
                break;
        }
    }

    public void ShowSplat()
    {
        // A call made while visible stays pending and shows the splat again on the frame after it
        // hides.
        _show = true;
    }
}
