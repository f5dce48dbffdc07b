/*
 * Maps keys made of an arrow type, a slash and a block part to sprites held in public fields, with
 * one group of fields per arrow type. One instance is kept across scene loads: Awake registers the
 * first one and destroys later duplicates, and the Instance getter creates a bare one on demand.
 * GetSprite is a plain lookup that returns a field's current value, so it gives whatever sprites
 * that instance holds, or null for keys it does not know.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlockSpriteManager : MonoBehaviour
{
    /// <summary>
    /// Set by Awake, which runs inside AddComponent in the getter before the getter's own
    /// assignment, so both store the same component.
    /// </summary>
    static BlockSpriteManager sInstance = null;
    public GameObject rustBlockTimerSrc = null;


    public static BlockSpriteManager Instance
    {
        get
        {
            // A component created here has every sprite field at its initializer value of null, so
            // GetSprite on it returns null until the fields are assigned.
            if (sInstance == null)
            {
                GameObject obj = new GameObject("_BlockSpriteManager");
                sInstance = obj.AddComponent<BlockSpriteManager>();
                DontDestroyOnLoad(obj);
            }
            return sInstance;
        }
        // The empty setter discards any assignment, so the instance changes only through Awake or
        // the getter.
        private set { }
    }
    //다중화살
    public Sprite multipleHeightJoint  = null;
    /// <summary>
    /// HeightLargeBreak and the WidthMiddleBreak field below appear only in the multiple group;
    /// GetSprite reaches them through the height_large_break and width_middle_break keys, which no
    /// other arrow type has.
    /// </summary>
    public Sprite multipleHeightLargeBreak = null;
    public Sprite multipleHeightLarge= null;
    public Sprite multipleHeightSmall= null;

    public Sprite multipleWidthJoint= null;
    public Sprite multipleWidthSmall= null;
    public Sprite multipleWidthLarge= null;
    public Sprite multipleWidthMiddle= null;
    public Sprite multipleWidthMiddleBreak= null;

    /// <summary>
    /// Every group has joint, small and large height pieces, joint, small, middle and large width
    /// pieces, and these two side and obs pieces.
    /// </summary>
    public Sprite multipleSide= null;
    public Sprite multipleObs= null;




    //강화화살
    public Sprite strongerHeightJoint = null;
    /// <summary>
    /// This group and the four after it share the same nine-field layout, and each is reached by
    /// nine GetSprite keys.
    /// </summary>
    public Sprite strongerHeightLarge = null;
    public Sprite strongerHeightSmall = null;

    public Sprite strongerWidthJoint = null;
    public Sprite strongerWidthSmall = null;
    public Sprite strongerWidthLarge = null;
    public Sprite strongerWidthMiddle = null;

    public Sprite strongerSide = null;
    public Sprite strongerObs = null;

    //맹독화살
    public Sprite poisonHeightJoint = null;
    public Sprite poisonHeightLarge = null;
    public Sprite poisonHeightSmall = null;

    public Sprite poisonWidthJoint = null;
    public Sprite poisonWidthSmall = null;
    public Sprite poisonWidthLarge = null;
    public Sprite poisonWidthMiddle = null;

    public Sprite poisonSide = null;
    public Sprite poisonObs = null;

    //빙결화살
    public Sprite freezeHeightJoint = null;
    public Sprite freezeHeightLarge = null;
    public Sprite freezeHeightSmall = null;

    public Sprite freezeWidthJoint = null;
    public Sprite freezeWidthSmall = null;
    public Sprite freezeWidthLarge = null;
    public Sprite freezeWidthMiddle = null;

    public Sprite freezeSide = null;
    public Sprite freezeObs = null;

    //폭발화살
    public Sprite explosionHeightJoint = null;
    public Sprite explosionHeightLarge = null;
    public Sprite explosionHeightSmall = null;

    public Sprite explosionWidthJoint = null;
    public Sprite explosionWidthSmall = null;
    public Sprite explosionWidthLarge = null;
    public Sprite explosionWidthMiddle = null;

    public Sprite explosionSide = null;
    public Sprite explosionObs = null;

    //번개화살
    public Sprite lightningHeightJoint = null;
    public Sprite lightningHeightLarge = null;
    public Sprite lightningHeightSmall = null;

    public Sprite lightningWidthJoint = null;
    public Sprite lightningWidthSmall = null;
    public Sprite lightningWidthLarge = null;
    public Sprite lightningWidthMiddle = null;

    public Sprite lightningSide = null;
    public Sprite lightningObs = null;


    // Use this for initialization
    void Awake()
    {
        // Only the first instance registers; a different one destroys its GameObject and returns
        // at once, while the registered component waking again is left alone.
        if (sInstance == null)
        {
            sInstance = this;
            DontDestroyOnLoad(this);
        }

        else if (sInstance != this)
        {
            Destroy(gameObject);
            return;
        }


    }
    static Dictionary<string, int> mi;

    /// <summary>
    /// Matching is exact and case sensitive. A null, unknown or differently cased key falls through
    /// to default and returns null, the same value an unassigned field gives, so a null result does
    /// not tell the caller which case happened. For example, "freeze/obs" returns freezeObs, while
    /// "freeze/width_middle_break" returns null because only the multiple group has break pieces.
    /// </summary>
    public Sprite GetSprite(string name)
    {
        // name에 따라 다른 sprite를 반환해준다.
        switch (name)
        {
            case "multiple/width_small":
                return multipleWidthSmall;
            case "multiple/width_middle":
                return multipleWidthMiddle;
            case "multiple/width_middle_break":
                return multipleWidthMiddleBreak;
            case "multiple/width_large":
                return multipleWidthLarge;
            case "multiple/height_small":
                return multipleHeightSmall;
            case "multiple/height_large":
                return multipleHeightLarge;
            case "multiple/height_large_break":
                return multipleHeightLargeBreak;
            case "multiple/width_joint":
                return multipleWidthJoint;
            case "multiple/height_joint":
                return multipleHeightJoint;
            case "multiple/side":
                return multipleSide;
            case "multiple/obs":
                return multipleObs;
            case "stronger/width_small":
                return strongerWidthSmall;
            case "stronger/width_middle":
                return strongerWidthMiddle;
            case "stronger/width_large":
                return strongerWidthLarge;
            case "stronger/height_small":
                return strongerHeightSmall;
            case "stronger/height_large":
                return strongerHeightLarge;
            case "stronger/width_joint":
                return strongerWidthJoint;
            case "stronger/height_joint":
                return strongerHeightJoint;
            case "stronger/side":
                return strongerSide;
            case "stronger/obs":
                return strongerObs;
            case "lightning/width_small":
                return lightningWidthSmall;
            case "lightning/width_middle":
                return lightningWidthMiddle;
            case "lightning/width_large":
                return lightningWidthLarge;
            case "lightning/height_small":
                return lightningHeightSmall;
            case "lightning/height_large":
                return lightningHeightLarge;
            case "lightning/width_joint":
                return lightningWidthJoint;
            case "lightning/height_joint":
                return lightningHeightJoint;
            case "lightning/side":
                return lightningSide;
            case "lightning/obs":
                return lightningObs;
            case "freeze/width_small":
                return freezeWidthSmall;
            case "freeze/width_middle":
                return freezeWidthMiddle;
            case "freeze/width_large":
                return freezeWidthLarge;
            case "freeze/height_small":
                return freezeHeightSmall;
            case "freeze/height_large":
                return freezeHeightLarge;
            case "freeze/width_joint":
                return freezeWidthJoint;
            case "freeze/height_joint":
                return freezeHeightJoint;
            case "freeze/side":
                return freezeSide;
            case "freeze/obs":
                return freezeObs;
            case "poison/width_small":
                return poisonWidthSmall;
            case "poison/width_middle":
                return poisonWidthMiddle;
            case "poison/width_large":
                return poisonWidthLarge;
            case "poison/height_small":
                return poisonHeightSmall;
            case "poison/height_large":
                return poisonHeightLarge;
            case "poison/width_joint":
                return poisonWidthJoint;
            case "poison/height_joint":
                return poisonHeightJoint;
            case "poison/side":
                return poisonSide;
            case "poison/obs":
                return poisonObs;
            case "explosion/width_small":
                return explosionWidthSmall;
            case "explosion/width_middle":
                return explosionWidthMiddle;
            case "explosion/width_large":
                return explosionWidthLarge;
            case "explosion/height_small":
                return explosionHeightSmall;
            case "explosion/height_large":
                return explosionHeightLarge;
            case "explosion/width_joint":
                return explosionWidthJoint;
            case "explosion/height_joint":
                return explosionHeightJoint;
            case "explosion/side":
                return explosionSide;
            case "explosion/obs":
                return explosionObs;
            // 56 keys are handled in all: 11 for multiple and 9 for each of the other five groups.
            default:
                return null;
        }
    }

}
