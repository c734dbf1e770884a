/*
 * Counts and logs the integers that use exactly the same digits as N, in any order and with no
 * leading zero. Start runs it once on 78712, whose digits 7, 8, 7, 1, 2 give 5!/2! = 60 distinct
 * arrangements.
 */
using UnityEngine;

public class AmazonTest : MonoBehaviour
{
    private void Start()
    {
        Debug.Log( "total:" + solution( 78712 ) );
    }

    public int solution( int N )
    {
        string  original = N.ToString();
        int     total = 0;

        // The bound N*10 reaches past every number with as many digits as N, because N is at least
        // 10 to the power (digits − 1).
        for ( int i = 0; i < N * 10; i++ )
        {
            if ( ValidValue( original, i ) )
            {
                Debug.Log( "value: " + i );
                total++;
            }
        }
        return total;
    }

    private bool ValidValue( string original, int value )
    {
        bool    valid = false;

        bool[]  found = new bool[original.Length];

        int     totalDigits = 0;

        int         numDigits = original.Length;

        string      valueString = value.ToString();

        if ( valueString.Length == original.Length && valueString[0] != '0' )
        {
            for ( int cP = 0; cP < numDigits; cP++ )
            {
                // Each candidate digit claims the first unused equal digit of N, so a repeated
                // digit must appear equally often in both to reach a full match.
                for ( int cO = 0; cO < numDigits; cO++ )
                {
                    if ( valueString[cP] == original[cO] && found[cO] == false )
                    {
                        found[cO] = true;
                        totalDigits++;
                        break;
                    }
                }
            }

            if ( totalDigits == numDigits )
            {
                valid = true;
            }
        }
        return valid;
    }

    /// <summary>
    /// Multiplies n by each smaller positive integer, e.g. 4 gives 4·3·2·1 = 24; for 0 or 1 the
    /// loop does not run and n itself is returned.
    /// </summary>
    private int Factorial( int n )
    {
        int i;
        int total = n;
        int times = n;

        for ( i = 1; i < times; i++ )
        {
            n--;
            total *= n;
        }
        return total;
    }
}
