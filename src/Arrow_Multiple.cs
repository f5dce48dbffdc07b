using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Fires as many child arrows as its tier's attributeDamage (2, 3, 5, 7 for levels 1 to 4),
/// fanned around its own facing.
/// </summary>
public class Arrow_Multiple : MonoBehaviour, IArrow
{
    // Child arrows, as many as the highest tier fires.
    [SerializeField]
    Arrow[] arrows = null;
    // Degrees between two neighbouring arrows of the fan.
    [SerializeField]
    float spreadAngle = 10f;

    int count = 0;

    public float shootPower { get; set; }

    public GameObject myGameObject
    {
        get { return gameObject; }
    }

    public void Blocking()
    {
        for (int i = 0; i < arrows.Length; i++)
        {
            arrows[i].Blocking();
        }
    }

    /// <summary>
    /// Reads the tier the way the other arrows do, turns on that many child arrows and holds them
    /// on the bow, fanned.
    /// </summary>
    public void AimingStart()
    {
        int level = ObscuredPrefs.GetInt(PlayerInfo.Instance.SelectedAttackBowType, 1);
        BowInfo bowInfo = DataManager.Instance.Bow_MultipleList[level - 1];
        count = bowInfo.attributeDamage;

        float startAngle = -spreadAngle * (count - 1) * 0.5f;
        for (int i = 0; i < arrows.Length; i++)
        {
            arrows[i].gameObject.SetActive(i < count);
            if (i < count)
            {
                arrows[i].damage = bowInfo.damage;
                arrows[i].transform.localRotation = Quaternion.Euler(0f, 0f, startAngle + spreadAngle * i);
                arrows[i].AimingStart();
            }
        }
    }

    public void Shoot()
    {
        for (int i = 0; i < count; i++)
        {
            arrows[i].shootPower = shootPower;
            arrows[i].Shoot();
        }
    }

    // Puts the child arrows back on the bow and stops them.
    public void PositionReset()
    {
        for (int i = 0; i < arrows.Length; i++)
        {
            arrows[i].transform.localPosition = Vector3.zero;
            arrows[i].transform.localRotation = Quaternion.identity;
        }
        Blocking();
    }
}
