/*
 * Picks one of six arrow types with equal odds and never returns DEFAULT.
 */
using UnityEngine;

public static class MyRandom 
{
    public static EARROWTYPE GetRandomEARROWTYPE()
    {
        // Integer Random.Range excludes the upper bound, so num is 0 to 5 and each case has a 1 in
        // 6 chance.
        int num = Random.Range( 0, 6 );
        // Only a starting value: every possible num matches a case below.
        EARROWTYPE returnEArrowType = EARROWTYPE.DEFAULT;

        switch( num )
        {
            case 0:
                returnEArrowType = EARROWTYPE.FREEZE;
                break;
            case 1:
                returnEArrowType = EARROWTYPE.MULTIPLE;
                break;
            case 2:
                returnEArrowType = EARROWTYPE.POISON;
                break;
            case 3:
                returnEArrowType = EARROWTYPE.STRONGER;
                break;
            case 4:
                returnEArrowType = EARROWTYPE.EXPLOSION;
                break;
            case 5:
                returnEArrowType = EARROWTYPE.LIGHTNING;
                break;
        }
       
        return returnEArrowType;
    }
}
