using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Fires as many child arrows as its tier's attributeDamage (2, 3, 5, 7 for levels 1 to 4),
/// fanned around its own facing.
/// </summary>
public class Arrow_Multiple : MonoBehaviour, IArrow
{
    // Child arrows, as many as the highest tier fires; the ones beyond the tier's count stay off.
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
            if (arrows[i] != null) arrows[i].Blocking();
        }
    }

    /// <summary>
    /// Reads the tier the way the other arrows do (the selected type's saved level, 1 when none is
    /// saved), turns on that many child arrows and holds them on the bow, fanned.
    /// </summary>
    public void AimingStart()
    {
        int level = ObscuredPrefs.GetInt(PlayerInfo.Instance.SelectedAttackBowType, 1);
        BowInfo bowInfo = DataManager.Instance.Bow_MultipleList[level - 1];
        count = bowInfo.attributeDamage;
        if (count > arrows.Length) count = arrows.Length;

        float startAngle = -spreadAngle * (count - 1) * 0.5f;
        for (int i = 0; i < arrows.Length; i++)
        {
            if (arrows[i] == null) continue;
            if (i < count)
            {
                if (!arrows[i].gameObject.activeSelf) arrows[i].gameObject.SetActive(true);
                arrows[i].damage = bowInfo.damage;
                arrows[i].transform.localRotation = Quaternion.Euler(0f, 0f, startAngle + spreadAngle * i);
                arrows[i].AimingStart();
            }
            else
            {
                if (arrows[i].gameObject.activeSelf) arrows[i].gameObject.SetActive(false);
            }
        }
    }

    public void Shoot()
    {
        for (int i = 0; i < count && i < arrows.Length; i++)
        {
            if (arrows[i] == null || !arrows[i].gameObject.activeSelf) continue;
            arrows[i].shootPower = shootPower;
            arrows[i].Shoot();
        }
    }

    // Puts the child arrows back on the bow and stops them.
    public void PositionReset()
    {
        for (int i = 0; i < arrows.Length; i++)
        {
            if (arrows[i] == null) continue;
            arrows[i].transform.localPosition = Vector3.zero;
            arrows[i].transform.localRotation = Quaternion.identity;
            arrows[i].Blocking();
        }
    }
}
