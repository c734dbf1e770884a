/*
 * Makes an object follow the pointer while it is held. OnPDTouchDown, OnPDTouchUp and
 * OnPDTouchLeave only raise flags, and Update turns them into an UP/DOWN state machine. Entering
 * DOWN fires the static OnDown event once. In DOWN, each frame moves the object to the mouse
 * position at its current depth in front of the main camera, until a release or a leave sends it
 * back to UP.
 */
using System;
using UnityEngine;

public class PDDrag : MonoBehaviour
{
    private enum enSTATES
    {
        UP,
        DOWN
    }

    /// <summary>
    /// Static, so its subscribers hear a drag start on any instance.
    /// </summary>
    public static event Action OnDown;

    private enSTATES _state;

    private bool _up;
    private bool _down;
    private bool _leave;

    private void Start()
    {
        
    }

    private void Update()
    {
        switch(_state)
        {
            case enSTATES.UP:
                if(_down)
                {
                    // Every flag is cleared on entering DOWN, so an earlier up or leave cannot end
                    // the new drag at once.
                    _down = false;
                    _up = false;
                    _leave = false;

                    if (OnDown != null)
                    {
                        OnDown();
                    }

                    _state = enSTATES.DOWN;
                }
                break;

            case enSTATES.DOWN:
                if(_up || _leave)
                {
                    _up = false;
                    _leave = false;
                    _down = false;

                    _state = enSTATES.UP;
                }
                else
                {
                    Vector3 targetPos;
                    // Depth measured along the camera's forward axis, so ScreenToWorldPoint keeps
                    // the object on its current distance plane.
                    float distanceOfImageFromCamera = Vector3.Dot(transform.position - Camera.main.transform.position, Camera.main.transform.forward);
                    targetPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,
                        distanceOfImageFromCamera));

                    transform.position = targetPos;
                }
                break;

        }
    }

    private void OnPDTouchDown()
    {
        _down = true;
    }

    private void OnPDTouchUp()
    {
        _up = true;
    }

    private void OnPDTouchLeave()
    {
        _leave = true;
    }
}
