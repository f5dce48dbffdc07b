/*
 * Poison arrow: on enable it reads the selected bow's saved tier and, unless the ultimate bow is
 * selected, takes poisonTime and damage from the poison bow table, then sets circleRadius and the
 * tier model. A struck enemy takes a fixed 1 damage, then PoisonAdd with poisonTime and the table
 * damage, so the tier's damage reaches the enemy through the poison rather than through the hit.
 * Tier effects play and the arrow deactivates.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Arrow_Poison : Arrow
{
    [HideInInspector]
    public int level=1;
    [HideInInspector]
    public int poisonTime = 3;

    public override void Awake()
    {
        base.Awake();
        // Zero guarantees that the first OnEnable loads the tier.
        level = 0;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Leaves the previous poisonTime, damage and radius in place when the saved tier has not
        // changed.
        if (level == ObscuredPrefs.GetInt(PlayerInfo.Instance.SelectedAttackBowType, 1) && level != 0)
        {
            return;
        }
        level = ObscuredPrefs.GetInt(PlayerInfo.Instance.SelectedAttackBowType, 1);
        if(PlayerInfo.Instance.SelectedAttackBowType != "ultimate")
        {
            var bowInfo = DataManager.Instance.Bow_PoisonList[level - 1];
            poisonTime = bowInfo.attributeDamage;
            this.damage = bowInfo.damage;
        }

        // The radius grows 0.25, 0.45, 0.8 and 1.25 over tiers 1 to 4. Other levels change
        // nothing.
        switch (level)
        {
            case 1:
                circleRadius = 0.25f;
                if (modelLevelTrans1 != null)
                modelLevelTrans1.gameObject.SetActive(true);
                break;
            case 2:
                circleRadius = 0.45f;
                if (modelLevelTrans2 != null)
                modelLevelTrans2.gameObject.SetActive(true);
                break;
            case 3:
                circleRadius = 0.8f;
                if (modelLevelTrans3 != null)
                modelLevelTrans3.gameObject.SetActive(true);
                break;
            case 4:
                circleRadius = 1.25f;
                if (modelLevelTrans4 != null)
                modelLevelTrans4.gameObject.SetActive(true);
                break;
        }
    }

    public override void CollisionFunc()
    {
        Character.Instance.isShoot = false;
        Character.Instance.MotionIdle();
        gameObject.SetActive(false);
    }

    public override void OnCollisionEnter2D(Collision2D col)
    {
        Blocking();
        Character.Instance.isShoot = false;
        Character.Instance.MotionIdle();
        if (col.gameObject.CompareTag("Enemy"))
        {
            Enemy enemy = col.gameObject.GetComponent<Enemy>();
            if (enemy != null)
            {
                // The hit itself deals 1 whatever the tier. A row with damage 4, for example,
                // gives 1 now and passes 4 to PoisonAdd.
                enemy.HurtDamage(1);
                enemy.PoisonAdd(this.poisonTime, this.damage);
            }
        }

        // The sound plays only inside the cases, so a level outside 1 to 4 is silent.
        switch(level)
        {
            case 1:
                SpriteParticleManager.Instance.ParticlePlay("PoisonTier1Effect", edge.position, Quaternion.identity, Vector3.one);
                AudioManager.PlaySFX("arrow_poison");
                GameManager.Instance.cameraShake.ShakeCamera(0.2f, 0.015f);
                break;
            case 2:
                SpriteParticleManager.Instance.ParticlePlay("PoisonTier2Effect", edge.position, Quaternion.identity, Vector3.one);
                GameManager.Instance.cameraShake.ShakeCamera(0.25f, 0.015f);
                AudioManager.PlaySFX("arrow_poison");
                break;
            case 3:
                SpriteParticleManager.Instance.ParticlePlay("PoisonTier3Effect", edge.position, Quaternion.identity, Vector3.one);
                GameManager.Instance.cameraShake.ShakeCamera(0.33f, 0.015f);
                AudioManager.PlaySFX("arrow_poison");
                break;
            case 4:
                SpriteParticleManager.Instance.ParticlePlay("PoisonTier4Effect", edge.position, Quaternion.identity, Vector3.one);
                GameManager.Instance.cameraShake.ShakeCamera(0.4f, 0.02f);
                AudioManager.PlaySFX("arrow_poison");
                break;
        }

        gameObject.SetActive(false);
    }
}
