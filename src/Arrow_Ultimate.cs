using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// "Activates 3 random skills": each of its slots fires one child arrow whose type
/// MyRandom.GetRandomEARROWTYPE picks when the aim starts.
/// </summary>
public class Arrow_Ultimate : MonoBehaviour, IArrow
{
    // Each slot has one child arrow per type, named after it ("FREEZE", "MULTIPLE", ...); the
    // slot's own rotation sets its aim.
    [SerializeField]
    Transform[] slots = null;

    List<IArrow> picked = new List<IArrow>();

    public float shootPower { get; set; }

    public GameObject myGameObject
    {
        get { return gameObject; }
    }

    // The slot's child arrow of type t, from FREEZE (1) to LIGHTNING.
    static IArrow SlotArrow(Transform slot, int t)
    {
        return slot.Find(((EARROWTYPE)t).ToString()).GetComponent<IArrow>();
    }

    public void Blocking()
    {
        for (int i = 0; i < picked.Count; i++)
        {
            picked[i].Blocking();
        }
    }

    // Picks a type for each slot, shows only that child arrow and holds it on the bow.
    public void AimingStart()
    {
        picked.Clear();
        for (int i = 0; i < slots.Length; i++)
        {
            string pick = MyRandom.GetRandomEARROWTYPE().ToString();
            for (int t = (int)EARROWTYPE.FREEZE; t <= (int)EARROWTYPE.LIGHTNING; t++)
            {
                IArrow arrow = SlotArrow(slots[i], t);
                arrow.myGameObject.SetActive(arrow.myGameObject.name == pick);
            }
            IArrow pickedArrow = slots[i].Find(pick).GetComponent<IArrow>();
            pickedArrow.AimingStart();
            picked.Add(pickedArrow);
        }
    }

    public void Shoot()
    {
        for (int i = 0; i < picked.Count; i++)
        {
            picked[i].shootPower = shootPower;
            picked[i].Shoot();
        }
    }

    // Puts every child arrow back on its slot and stops it.
    public void PositionReset()
    {
        for (int i = 0; i < slots.Length; i++)
        {
            for (int t = (int)EARROWTYPE.FREEZE; t <= (int)EARROWTYPE.LIGHTNING; t++)
            {
                IArrow arrow = SlotArrow(slots[i], t);
                arrow.transform.localPosition = Vector3.zero;
                arrow.transform.localRotation = Quaternion.identity;
                Arrow_Multiple multiple = arrow as Arrow_Multiple;
                if (multiple != null)
                    multiple.PositionReset();
                else
                    arrow.Blocking();
            }
        }
    }
}
