using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// One tier's slot on the bow upgrade screen; Selecter adds it to each slot object it builds.
/// </summary>
public class BowSlot : MonoBehaviour
{
    [HideInInspector]
    public Animator anim;
    [HideInInspector]
    public Bow myBow;

    /// <summary>
    /// Builds the slot's Bow from its tier; every tier makes a usable slot.
    /// </summary>
    public bool Init(BowInfo info)
    {
        myBow = new Bow();
        myBow.bowType = info.bowType;
        myBow.level = info.level;
        myBow.bowName = info.bowName;
        myBow.bowSourceName = info.resourceName;

        return true;
    }

    /// <summary>
    /// Reads the owned state from the saved progress: the level stored under the type name
    /// (written by SelectAttackBow and SelectedBowLevelUp, 1 until then, as the menu reads it), or the
    /// owned-name key that PlayerInfo.Awake writes for the first bow. isCanBuy stays false: BuyAttackBow sells nothing.
    /// </summary>
    public void CheckIsHave()
    {
        int haveLevel = ObscuredPrefs.GetInt(myBow.bowType.ToString().ToLowerInvariant(), 1);

        myBow.isHave = haveLevel >= myBow.level || ObscuredPrefs.GetBool(myBow.bowName);
        myBow.isNextHave = haveLevel > myBow.level;
    }

    public void Select()
    {
        if (anim != null)
            anim.Play("FocusOn");
    }

    public void UnSelect()
    {
        if (anim != null)
            anim.Play("FocusOff");
    }
}
