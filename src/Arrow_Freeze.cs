/*
 * Freeze arrow: on enable it reads the selected bow's saved tier and, unless the ultimate bow is
 * selected, takes damage from the freeze bow table, then fixes freezeTime, slowRatio and
 * circleRadius for that tier. A direct enemy hit applies FreezeAdd with those values before
 * HurtDamage. Tier effects and the frost sound follow, and then the arrow deactivates.
 * Deactivation disables the child SplashFreeze, which uses circleRadius as its trigger radius and,
 * once disabled, passes freezeTime and slowRatio to the enemies inside.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Arrow_Freeze : Arrow
{
    [HideInInspector]
    public int level=1;
    [HideInInspector]
    public float freezeTime; // 얼리는 시간
    [HideInInspector]
    public float slowRatio = 0.5f; // 슬로우 비율

    SplashFreeze splashFreeze;

    public override void Awake()
    {
        base.Awake();
        // Zero forces the first OnEnable past the early return, so the tier values are always
        // loaded once.
        level = 0;
        splashFreeze = GetComponentInChildren<SplashFreeze>();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Returns early when the applied tier equals the saved one, which keeps the values set on
        // the previous enable.
        if (level == ObscuredPrefs.GetInt(PlayerInfo.Instance.SelectedAttackBowType, 1) && level != 0)
        {
            return;
        }
        level = ObscuredPrefs.GetInt(PlayerInfo.Instance.SelectedAttackBowType, 1);

        if(PlayerInfo.Instance.SelectedAttackBowType != "ultimate")
        {
            // An unsaved level reads as 1 here; only the ultimate bow avoids the table.
            var bowInfo = DataManager.Instance.Bow_FreezeList[level - 1];
            this.damage = bowInfo.damage;
        }
        // Every tier freezes for 5. slowRatio is 0.5, 0.2, 0.25 and 0.0 for tiers 1 to 4, and the
        // radius widens from 0.25 to 0.8. A level outside 1 to 4 keeps the earlier values.
        switch (level)
        {
            case 1:
                freezeTime = 5;
                slowRatio = 0.5f;
                circleRadius = 0.25f;
                if (modelLevelTrans1 != null)
                    modelLevelTrans1.gameObject.SetActive(true);
                break;
            case 2:
                freezeTime = 5;
                slowRatio = 0.2f;
                circleRadius = 0.5f;
                if (modelLevelTrans2 != null)
                    modelLevelTrans2.gameObject.SetActive(true);
                break;
            case 3:
                freezeTime = 5;
                circleRadius = 0.6f;
                slowRatio = 0.25f;
                if (modelLevelTrans3 != null)
                    modelLevelTrans3.gameObject.SetActive(true);
                break;
            case 4:
                freezeTime = 5;
                circleRadius = 0.8f;
                slowRatio = 0.0f;
                if (modelLevelTrans4 != null)
                    modelLevelTrans4.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// No particle, shake or sound plays here. The deactivation still disables SplashFreeze, so its
    /// area freeze can apply without a collision.
    /// </summary>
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
        Debug.Log(col.gameObject + "Collision Call!");
        if(col.gameObject.CompareTag("Enemy"))
        {
            Enemy enemy = col.gameObject.GetComponent<Enemy>();
            if (enemy != null)
            {
                // Freeze is applied before damage. The same enemy can get a second FreezeAdd from
                // SplashFreeze if it also sits in that circle.
                enemy.FreezeAdd(this.freezeTime, this.slowRatio);
                enemy.HurtDamage(this.damage);
            }
        }

        switch (level)
        {
            case 1:
                SpriteParticleManager.Instance.ParticlePlay("FreezeTier1Effect", edge.position, Quaternion.identity, Vector3.one);
                GameManager.Instance.cameraShake.ShakeCamera(0.15f, 0.012f);
                break;
            case 2:
                GameManager.Instance.cameraShake.ShakeCamera(0.2f, 0.012f);
                SpriteParticleManager.Instance.ParticlePlay("FreezeTier2Effect", edge.position, Quaternion.identity, Vector3.one);
                break;
            case 3:
                GameManager.Instance.cameraShake.ShakeCamera(0.25f, 0.012f);
                SpriteParticleManager.Instance.ParticlePlay("FreezeTier3Effect", edge.position, Quaternion.identity, Vector3.one);
                break;
            case 4:
                GameManager.Instance.cameraShake.ShakeCamera(0.3f, 0.012f);
                SpriteParticleManager.Instance.ParticlePlay("FreezeTier4Effect", edge.position, Quaternion.identity, Vector3.one);
                break;
        }

        // This is outside the switch, so the frost sound plays for any level.
        AudioManager.PlaySFX("arrow_frost");
        gameObject.SetActive(false);
    }
}
