/*
 * Fills a cache of Amount random floats in [MinValue, MaxValue] over the first two frames, keeping
 * each value at least MinimalDistance from the one before it. Value then hands them out in a
 * repeating loop. Until the cache is ready, Value returns MinValue.
 */
using UnityEngine;
using System;

public class RandomRangeCacheFloat : MonoBehaviour 
{
    private enum STATE
    {
        LIMBO,
        INITIALIZING,
        READY
    }

    public int Amount;
    public float MinValue;
    public float MaxValue;

    public float MinimalDistance = 0.2f;

    [SerializeField]
    private float[] _cache;
    private int _currentValueIndex;

    [SerializeField]
    private STATE _state;

    public float Value()
    {
        float value;

        if(_state == STATE.READY)
        {
            value = _cache[_currentValueIndex];

            // Index wraps around, for example with Amount 3: 0, 1, 2, 0.
            if (_currentValueIndex < (Amount - 1))
            {
                _currentValueIndex++;
            }
            else
            {
                _currentValueIndex = 0;
            }
        }
        else
        {
            value = MinValue;
        }

        return value;
    }
    void Update()
    {
        switch(_state)
        {
            case STATE.LIMBO:
                // Allocation and filling happen on separate frames, so READY is reached on the
                // second Update at the earliest.
                _cache = new float[Amount];
                _state = STATE.INITIALIZING;
                break;
            case STATE.INITIALIZING:
                // Reseeds Unity's global random generator, which every other user of
                // UnityEngine.Random shares.
                UnityEngine.Random.InitState(Environment.TickCount);

                // Expects Amount to be at least 1 here.
                _cache[0] = UnityEngine.Random.Range(MinValue,MaxValue);

                for(int i = 1; i < Amount;i ++)
                {
                    _cache[i] = UnityEngine.Random.Range(MinValue, MaxValue);

                    // Retries until neighbours differ by MinimalDistance, which needs MaxValue -
                    // MinValue to be wider than that gap.
                    while (Mathf.Abs(_cache[i] - _cache[i - 1]) < MinimalDistance)
                    {
                        _cache[i] = UnityEngine.Random.Range(MinValue, MaxValue);
                    }
                }

                _currentValueIndex = 0;

                _state = STATE.READY;
                break;
            case STATE.READY:
                break;
        }
    }
}
