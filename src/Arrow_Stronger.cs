/*
 * Stronger arrow: on enable it reads the selected bow's saved tier, takes damage from the stronger
 * bow table unless the ultimate bow is selected, and shows the tier model. On impact it hurts a
 * struck enemy and breaks objects tagged BreakBlock or BreakBlockEnemy, then plays tier effects
 * and deactivates. A charging particle starts on the arrow's edge when aiming begins and stays
 * until Shoot stops it by name.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Arrow_Stronger : Arrow
{
    [HideInInspector]
    public int level=1;

    public override void Awake()
    {
        base.Awake();
        // Zero makes the first OnEnable load the tier instead of returning early.
        level = 0;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // The tier is reloaded only when the saved level changes; with no level saved it reads
        // 1, the menu's default.
        if (level == ObscuredPrefs.GetInt(PlayerInfo.Instance.SelectedAttackBowType, 1) && level != 0)
        {
            return;
        }
        level = ObscuredPrefs.GetInt(PlayerInfo.Instance.SelectedAttackBowType, 1);
        if (PlayerInfo.Instance.SelectedAttackBowType != "ultimate")
        {
            // Only damage comes from the table. This arrow sets no radius and no secondary value.
            BowInfo bowInfo = DataManager.Instance.Bow_StrongerList[level - 1];
            this.damage = bowInfo.damage;
        }

        // The tier only chooses the model here. Any other level shows none.
        switch (level)
        {
            case 1:
                if (modelLevelTrans1 != null)
                    modelLevelTrans1.gameObject.SetActive(true);
                break;
            case 2:
                if (modelLevelTrans2 != null)
                    modelLevelTrans2.gameObject.SetActive(true);
                break;
            case 3:
                if (modelLevelTrans3 != null)
                    modelLevelTrans3.gameObject.SetActive(true);
                break;
            case 4:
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
                enemy.HurtDamage(this.damage);
        }
        // A GameObject carries a single tag, so this branch and the enemy branch never both run
        // for one collision.
        if (col.gameObject.CompareTag("BreakBlock") || col.gameObject.CompareTag("BreakBlockEnemy"))
        {
            // Break handlers are tried in order: BossRock, then BlockSmite. With neither present,
            // the object is simply deactivated and a Boom particle plays at its position.
            BossRock rock = col.gameObject.GetComponent<BossRock>();
            if (rock != null)
            {
                rock.Break();
            }
            else
            {
                BlockSmite blockSmite = col.gameObject.GetComponent<BlockSmite>();
                if (blockSmite != null)
                    blockSmite.Break();
                else
                {
                    col.gameObject.SetActive(false);
                    ParticleManager.Instance.ParticlePlay("Boom", col.transform.position, Quaternion.identity, Vector3.one);
                }
            }
            // Plays for any object with these tags, however it was broken.
            AudioManager.PlaySFX("smiteBlock");
        }

        // Tier effects play on every collision, whether or not a block or enemy was hit.
        switch (level)
        {
            case 1:
                SpriteParticleManager.Instance.ParticlePlay("StrongerTier1Effect", edge.position, Quaternion.identity, Vector3.one);
                AudioManager.PlaySFX("arrow_smite");
                GameManager.Instance.cameraShake.ShakeCamera(0.2f, 0.015f);
                break;
            case 2:
                SpriteParticleManager.Instance.ParticlePlay("StrongerTier2Effect", edge.position, Quaternion.identity, Vector3.one);
                GameManager.Instance.cameraShake.ShakeCamera(0.25f, 0.015f);
                AudioManager.PlaySFX("arrow_smite");
                break;
            case 3:
                SpriteParticleManager.Instance.ParticlePlay("StrongerTier3Effect", edge.position, Quaternion.identity, Vector3.one);
                GameManager.Instance.cameraShake.ShakeCamera(0.33f, 0.015f);
                AudioManager.PlaySFX("arrow_smite");
                break;
            case 4:
                SpriteParticleManager.Instance.ParticlePlay("StrongerTier4Effect", edge.position, Quaternion.identity, Vector3.one);
                GameManager.Instance.cameraShake.ShakeCamera(0.4f, 0.02f);
                AudioManager.PlaySFX("arrow_smite");
                break;
        }

        gameObject.SetActive(false);
    }

    public override void AimingStart()
    {
        base.AimingStart();
        // Passes edge as the extra last argument, which the impact effects do not use.
        ParticleManager.Instance.ParticlePlay("StrongerEnergyCharging", edge.position, Quaternion.identity, Vector3.one, edge);
    }

    public override void Shoot()
    {
        base.Shoot();
        // Stops the charging particle by name once the arrow is released.
        ParticleManager.Instance.ParticleStop("StrongerEnergyCharging");
    }
}
