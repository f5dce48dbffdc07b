using UnityEngine;

/// <summary>
/// "Activates 3 random skills": each of its three slots fires one child arrow whose type
/// MyRandom.GetRandomEARROWTYPE picks when the aim starts.
/// </summary>
public class Arrow_Ultimate : MonoBehaviour, IArrow
{
    // Three holders; each has one child arrow per type, named after it ("FREEZE", "MULTIPLE",
    // "POISON", "STRONGER", "EXPLOSION", "LIGHTNING"). A slot's own rotation sets its aim.
    [SerializeField]
    Transform[] slots = null;

    IArrow[] slotArrows;

    public float shootPower { get; set; }

    public GameObject myGameObject
    {
        get { return gameObject; }
    }

    // The child arrow of this type in the slot, or null.
    IArrow GetArrow(Transform slot, EARROWTYPE type)
    {
        Transform child = slot.Find(type.ToString());
        if (child == null) return null;
        if (type == EARROWTYPE.MULTIPLE)
        {
            Arrow_Multiple multiple = child.GetComponent<Arrow_Multiple>();
            if (multiple != null) return multiple;
            return null;
        }
        Arrow arrow = child.GetComponent<Arrow>();
        if (arrow != null) return arrow;
        return null;
    }

    public void Blocking()
    {
        if (slotArrows == null) return;
        for (int i = 0; i < slotArrows.Length; i++)
        {
            if (slotArrows[i] != null) slotArrows[i].Blocking();
        }
    }

    /// <summary>
    /// Picks a type for each slot, shows only that child arrow and holds it on the bow.
    /// </summary>
    public void AimingStart()
    {
        slotArrows = new IArrow[slots.Length];
        for (int i = 0; i < slots.Length; i++)
        {
            EARROWTYPE pick = MyRandom.GetRandomEARROWTYPE();
            foreach (EARROWTYPE type in System.Enum.GetValues(typeof(EARROWTYPE)))
            {
                if (type == EARROWTYPE.DEFAULT) continue;
                IArrow arrow = GetArrow(slots[i], type);
                if (arrow == null) continue;

                if (type == pick)
                {
                    if (!arrow.myGameObject.activeSelf) arrow.myGameObject.SetActive(true);
                    arrow.Blocking();
                    arrow.AimingStart();
                    slotArrows[i] = arrow;
                }
                else if (arrow.myGameObject.activeSelf)
                {
                    arrow.myGameObject.SetActive(false);
                }
            }
        }
    }

    public void Shoot()
    {
        if (slotArrows == null) return;
        for (int i = 0; i < slotArrows.Length; i++)
        {
            if (slotArrows[i] == null) continue;
            slotArrows[i].shootPower = shootPower;
            slotArrows[i].Shoot();
        }
    }

    // Puts every child arrow back on its slot and stops it.
    public void PositionReset()
    {
        for (int i = 0; i < slots.Length; i++)
        {
            foreach (EARROWTYPE type in System.Enum.GetValues(typeof(EARROWTYPE)))
            {
                if (type == EARROWTYPE.DEFAULT) continue;
                IArrow arrow = GetArrow(slots[i], type);
                if (arrow == null) continue;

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
