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

    // The slot's child arrows, one per type.
    static IEnumerable<IArrow> Arrows(Transform slot)
    {
        foreach (EARROWTYPE type in System.Enum.GetValues(typeof(EARROWTYPE)))
        {
            if (type != EARROWTYPE.DEFAULT)
                yield return slot.Find(type.ToString()).GetComponent<IArrow>();
        }
    }

    public void Blocking()
    {
        foreach (IArrow arrow in picked)
        {
            arrow.Blocking();
        }
    }

    // Picks a type for each slot, shows only that child arrow and holds it on the bow.
    public void AimingStart()
    {
        picked.Clear();
        foreach (Transform slot in slots)
        {
            string pick = MyRandom.GetRandomEARROWTYPE().ToString();
            foreach (IArrow arrow in Arrows(slot))
            {
                arrow.myGameObject.SetActive(arrow.myGameObject.name == pick);
            }
            IArrow pickedArrow = slot.Find(pick).GetComponent<IArrow>();
            pickedArrow.AimingStart();
            picked.Add(pickedArrow);
        }
    }

    public void Shoot()
    {
        foreach (IArrow arrow in picked)
        {
            arrow.shootPower = shootPower;
            arrow.Shoot();
        }
    }

    // Puts every child arrow back on its slot and stops it.
    public void PositionReset()
    {
        foreach (Transform slot in slots)
        {
            foreach (IArrow arrow in Arrows(slot))
            {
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
