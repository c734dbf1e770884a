/*
 * Base class for pooled objects that sleep until woken, stay active for a while, then go back to
 * sleep. Callers post WakeUp or Die events and set Pause/Resume flags. Update runs a state machine
 * that acts on these on a later frame and calls virtual hooks that subclasses override: Init,
 * Wake, GetUp, Sleep, OnUpdate, OnPause and OnResume. Sleep fires OnSleep so an owner can reclaim
 * the object.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class SpawnableObject : MonoBehaviour
{
    #region generic script behaviour
    private enum STATE
    {
        INITIALIZING,
        SLEEPING,
        WAKING_UP,
        SPAWNED,

        PAUSED,
    }

    enum EVENT
    {
        NONE,
        WAKE_UP,
        DIE
    }
    #endregion

    #region attributes
    /// <summary>
    /// Events pile up here, but Update only looks at the most recently added one; ChangeState
    /// decides when the list is cleared.
    /// </summary>
    private List<EVENT> _eventList = new List<EVENT>();
    private bool _pause;
    private bool _resume;

    [SerializeField]
    STATE _state;
    [SerializeField]
    STATE _resumeState;

    public Action<SpawnableObject> OnSleep;
    #endregion

    #region game's calls
    /// <summary>
    /// Events posted while paused are dropped, not queued.
    /// </summary>
    void AddEvent(EVENT newEvent)
    {
        if (_state != STATE.PAUSED)
        {
            _eventList.Add(newEvent);
        }
    }

    public bool IsSleeping()
    {
        return _state == STATE.SLEEPING;
    }

    [ContextMenu("WAKE UP")]
    public void WakeUp()
    {
        AddEvent(EVENT.WAKE_UP);
    }

    public void Die()
    {
        AddEvent(EVENT.DIE);
    }

    public void Pause()
    {
        _pause = true;
    }

    public void Resume()
    {
        _resume = true;
    }

    #endregion


    #region generic script behaviour
    void Update()
    {
        EVENT playerEvent = EVENT.NONE;

        if (_eventList.Count > 0)
            playerEvent = _eventList[_eventList.Count - 1];

        switch (_state)
        {
            // Init runs once, on the first Update, before the object can be woken.
            case STATE.INITIALIZING:
                Init();
                ChangeState(STATE.SLEEPING);
                break;

            case STATE.SLEEPING:
                // Pause is checked before events, so a pending pause wins over a wake-up in the
                // same frame.
                if (_pause)
                {
                    ChangeState(STATE.PAUSED);
                    break;
                }
                if (playerEvent == EVENT.WAKE_UP)
                {
                    Wake();
                    ChangeState(STATE.WAKING_UP);
                }
                break;

            case STATE.WAKING_UP:
                if (_pause)
                {
                    ChangeState(STATE.PAUSED);
                    break;
                }
                // WAKING_UP lasts one frame: Wake ran on the previous frame and GetUp runs now.
                GetUp();
                ChangeState(STATE.SPAWNED);
                break;

            case STATE.SPAWNED:
                if (_pause)
                {
                    ChangeState(STATE.PAUSED);
                    break;
                }

                if (playerEvent == EVENT.DIE)
                {
                    Sleep();
                    ChangeState(STATE.SLEEPING);
                    break;
                }
                OnUpdate();
                break;

            case STATE.PAUSED:
                // A Resume made while not paused stays pending and ends the next pause on its
                // first paused frame.
                if (_resume)
                {
                    _resume = false;
                    OnResume();
                    ChangeState(_resumeState);
                }
                break;
        }
    }

    /// <summary>
    /// Leaving SLEEPING or SPAWNED clears the event list. Leaving INITIALIZING, WAKING_UP or
    /// PAUSED, or entering PAUSED, keeps it, so events survive a pause and the wake-up sequence.
    /// </summary>
    void ChangeState(STATE newState)
    {
        bool clearEvents = true;

        switch (_state)
        {
            case STATE.SLEEPING:
                break;

            case STATE.SPAWNED:
                break;

            case STATE.INITIALIZING:
                clearEvents = false;
                break;

            case STATE.WAKING_UP:
                clearEvents = false;
                break;

            case STATE.PAUSED:
                clearEvents = false;
                break;
        }

        switch (newState)
        {
            case STATE.PAUSED:
                _pause = false;
                clearEvents = false;
                // Remembers the interrupted state; resuming only sets it back, and no hook other
                // than OnResume runs on the way.
                _resumeState = _state;
                OnPause();
                break;

            case STATE.SLEEPING:

                break;

            case STATE.SPAWNED:

                break;
        }

        if (clearEvents)
        {
            _eventList.Clear();
        }

        _state = newState;
    }

    protected virtual void Init() { }

    protected virtual void Wake() { }

    protected virtual void GetUp() { }

    protected virtual void Sleep()
    {
        if (OnSleep != null)
        {
            OnSleep(this);
        }
    }

    protected virtual void OnUpdate() { }

    protected virtual void OnPause() { }

    protected virtual void OnResume() { }
    #endregion
}
