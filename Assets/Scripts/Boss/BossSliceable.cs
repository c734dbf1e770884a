/*
 * Forwards each slice to OnSlice, then disables its collider for half a second so one swipe
 * through it raises one hit; Update counts the delay down and re-enables the collider.
 */
using System;
using Ixrito.RightSlice;
using UnityEngine;

public class BossSliceable : MonoBehaviour, ISliceable
{
    [SerializeField]
    private Collider      _collider;

    private float       _invincibilityDelay = 0.5f;
    private float       _invincibilityTime;

    public Action       OnSlice;

    public void Slice( Vector3 nearStart, Vector3 nearEnd, Vector3 farStart, Vector3 farEnd )
    {
        _invincibilityTime = _invincibilityDelay;

        if ( OnSlice != null )
        {
            OnSlice();
        }
        _collider.enabled = false;
    }

    private void Update()
    {
        _invincibilityTime -= Time.deltaTime;

        if ( _invincibilityTime <= 0.0f )
        {
            _collider.enabled = true;
        }
    }
}
