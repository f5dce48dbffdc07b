/*
 * Explosion arrow: on each enable it reads the selected bow's saved tier and, unless the ultimate
 * bow is selected, takes damage and splashDamage from the explosion bow table, then sets
 * circleRadius and shows the tier model. On impact it resets the character's shooting state, hurts
 * a struck enemy, plays tier effects and deactivates itself. Deactivating the arrow also disables
 * the child SplashDamage, whose OnDisable applies splashDamage to the enemies it tracked inside a
 * circle of circleRadius, so deactivation has to stay the last step.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
    
public class Arrow_Explosion : Arrow
{
    SplashDamage spDmg;
    /// <summary>
    /// Set from the table row's attributeDamage and read by the child SplashDamage when it is
    /// disabled.
    /// </summary>
    [HideInInspector] public int splashDamage = 1;
    [HideInInspector] public int level=1;

    public override void Awake()
    {
        base.Awake();
        spDmg = GetComponentInChildren<SplashDamage>();
        // Zero means no tier is loaded yet, so the first OnEnable can never take the early return.
        level = 0;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Skips reloading when the applied tier matches the saved one: applied 2 with saved 2
        // returns, but a saved change to 3 falls through and reapplies everything.
        if (level == ObscuredPrefs.GetInt(PlayerInfo.Instance.SelectedAttackBowType, 1) && level != 0)
        {
            return;
        }
        // With no level saved yet the tier reads 1, the menu's default, so a new player's bow
        // starts at tier 1.
        level = ObscuredPrefs.GetInt(PlayerInfo.Instance.SelectedAttackBowType, 1);
        if(PlayerInfo.Instance.SelectedAttackBowType != "ultimate")
        {
            // Tier n reads row n-1, so tier 1 uses index 0. For the ultimate bow, damage and
            // splashDamage keep their earlier values.
            BowInfo bowInfo = DataManager.Instance.Bow_ExplosionList[level - 1];
            this.splashDamage = bowInfo.attributeDamage;
            this.damage = bowInfo.damage;
        }

        // A level outside 1 to 4 matches no case and leaves circleRadius and the models as they
        // were.
        switch(level)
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
                if(modelLevelTrans3 != null)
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
        sfx();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The direct hit lands before deactivation, so an enemy that is also inside the splash circle
    /// takes damage plus splashDamage.
    /// </summary>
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

        sfx();
        gameObject.SetActive(false);
    }

    void sfx()
    {
        // Higher tiers pass larger shake values. A level outside 1 to 4 plays no particle, shake
        // or sound.
        switch (level)
        {
            case 1:
                SpriteParticleManager.Instance.ParticlePlay("ExplosionTier1Effect", edge.position, Quaternion.identity, Vector3.one);
                GameManager.Instance.cameraShake.ShakeCamera(0.2f, 0.015f);
                AudioManager.PlaySFX("arrow_explosion");
                break;
            case 2:
                SpriteParticleManager.Instance.ParticlePlay("ExplosionTier2Effect", edge.position, Quaternion.identity, Vector3.one);
                GameManager.Instance.cameraShake.ShakeCamera(0.25f, 0.015f);
                AudioManager.PlaySFX("arrow_explosion");
                break;
            case 3:
                SpriteParticleManager.Instance.ParticlePlay("ExplosionTier3Effect", edge.position, Quaternion.identity, Vector3.one);
                GameManager.Instance.cameraShake.ShakeCamera(0.33f, 0.015f);
                AudioManager.PlaySFX("arrow_explosion");
                break;
            case 4:
                GameManager.Instance.cameraShake.ShakeCamera(0.4f, 0.02f);
                SpriteParticleManager.Instance.ParticlePlay("ExplosionTier4Effect", edge.position, Quaternion.identity, Vector3.one);
                AudioManager.PlaySFX("arrow_explosion");
                break;
        }
    }
}
