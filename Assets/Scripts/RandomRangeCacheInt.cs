/*
 * Fills a cache of Amount random integers from MinValue to MaxValue inclusive over the first two
 * frames, with no two neighbours equal. Value then hands them out in a repeating loop. Until the
 * cache is ready, Value returns MinValue.
 */
using UnityEngine;
using System;

public class RandomRangeCacheInt : MonoBehaviour 
{
    private enum STATE
    {
        LIMBO,
        INITIALIZING,
        READY
    }

    public int Amount;
    public int MinValue;
    public int MaxValue;

    [SerializeField]
    private int[] _cache;
    private int _currentValueIndex;

    int zeroes = 0;
    int ones = 0;
    int twoes = 0;

    [SerializeField]
    private STATE _state;

    public int Value()
    {
        int value;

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
                _cache = new int[Amount];
                _state = STATE.INITIALIZING;
                break;
            case STATE.INITIALIZING:
                // Reseeds Unity's global random generator, which is shared with all other
                // UnityEngine.Random callers.
                UnityEngine.Random.InitState(Environment.TickCount);

                // The integer Range excludes its upper bound, so +1 makes MaxValue reachable; Min
                // 0 and Max 2 give 0, 1 or 2.
                _cache[0] = UnityEngine.Random.Range(MinValue,MaxValue+1);

                for(int i = 1; i < Amount;i ++)
                {
                    _cache[i] = UnityEngine.Random.Range(MinValue, MaxValue+1);

                    // Redraws until the value differs from its neighbour, which needs MaxValue
                    // greater than MinValue.
                    while(_cache[i] == _cache[i-1])
                    {
                        _cache[i] = UnityEngine.Random.Range(MinValue, MaxValue+1);
                    }

                    // Counts of 0, 1 and 2 are tallied for entries from index 1 onward.
                    switch (_cache[i])
                    {
                        case 0:
                            zeroes++;
                            break;
                        case 1:
                            ones++;
                            break;
                        case 2:
                            twoes++;
                            break;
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
