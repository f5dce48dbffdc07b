/*
 * Shared color values for enemy status tints and tier-one arrow effects. Channels run from 0 to 1,
 * and alpha defaults to 1. The fields are mutable statics, so an assignment anywhere changes them
 * for every user.
 */
using UnityEngine;

public static class myColor
{
    public static Color enemyPoisonColor  = new Color(0.321f,  0,       0.603f);
    public static Color enemyFreezeColor  = new Color(0.141f,  0.537f,  1     );

    public static Color tier1ExplosionColor = new Color(0.811f,  0.513f, 0.09f  );
    public static Color tier1LightningColor = new Color(0,       0.07f,  1      );
    public static Color tier1PoisonColor    = new Color(0.592f,  0.156f,  1     );
    public static Color tier1StrongerColor  = new Color(0.839f,  0.109f, 0.141f );
    public static Color tier1MultipleColor  = new Color(1,       0.929f, 0.176f );
    public static Color tier1FreezeColor    = new Color(0.662f,  0.925f, 1      );
}
