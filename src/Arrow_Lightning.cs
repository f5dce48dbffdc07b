/*
 * Lightning arrow: on enable it reads the selected bow's saved tier and, unless the ultimate bow
 * is selected, takes its own damage and the child SplashLightning's damage from the lightning bow
 * table. It then widens that child's box collider for the tier. On impact it plays tier effects
 * first, then resets the character, hurts a struck enemy and deactivates. Deactivation disables
 * SplashLightning, which then damages the enemies inside its box.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Arrow_Lightning : Arrow
{
    SplashLightning splashLightning;
    [HideInInspector]
    public int level=1;

    public override void Awake()
    {
        base.Awake();
        splashLightning = GetComponentInChildren<SplashLightning>();
        // Zero makes the first OnEnable load the tier instead of returning early.
        level = 0;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        if (level == ObscuredPrefs.GetInt(PlayerInfo.Instance.SelectedAttackBowType, 1) && level != 0)
        {
            return;
        }
        level = ObscuredPrefs.GetInt(PlayerInfo.Instance.SelectedAttackBowType, 1);
        if(PlayerInfo.Instance.SelectedAttackBowType != "ultimate")
        {
            // Tier n reads row n-1. attributeDamage goes straight into the child's damage rather
            // than into a field here.
            var bowInfo = DataManager.Instance.Bow_LightningList[level - 1];
            splashLightning.damage = bowInfo.attributeDamage;
            this.damage = bowInfo.damage;
        }

        // Vector2 is a value type, so the size is copied, edited and written back below. Only the
        // width changes: tier 3, for example, sets x to 0.7 and keeps the height.
        Vector2 size = splashLightning.collider2D.size;
        switch(level)
        {
            case 1:
                if (modelLevelTrans1 != null)
                    modelLevelTrans1.gameObject.SetActive(true);
                size.x = 0.1f;
                break;
            case 2:
                if (modelLevelTrans2 != null)
                    modelLevelTrans2.gameObject.SetActive(true);
                size.x = 0.25f;
                break;
            case 3:
                if (modelLevelTrans3 != null)
                    modelLevelTrans3.gameObject.SetActive(true);
                size.x = 0.7f;
                break;
            case 4:
                if (modelLevelTrans4 != null)
                    modelLevelTrans4.gameObject.SetActive(true);
                size.x = 1.15f;
                break;
        }
        // Without this assignment, the edits to the copied size would have no effect on the
        // collider.
        splashLightning.collider2D.size = size;
    }

    public override void CollisionFunc()
    {
        Character.Instance.isShoot = false;
        Character.Instance.MotionIdle();
        // The deactivation still disables SplashLightning, so its area damage can apply even
        // without a collision.
        gameObject.SetActive(false);
    }

    public override void OnCollisionEnter2D(Collision2D col)
    {
        Blocking();
        // Effects play before the damage. A level outside 1 to 4 plays nothing.
        switch (level)
        {
            case 1:
                GameManager.Instance.cameraShake.ShakeCamera(0.2f, 0.015f);
                SpriteParticleManager.Instance.ParticlePlay("LightningTier1Effect", edge.position, Quaternion.identity, Vector3.one);
                AudioManager.Instance.Playsfx("arrow_lightning");
                break;
            case 2:
                GameManager.Instance.cameraShake.ShakeCamera(0.25f, 0.015f);
                SpriteParticleManager.Instance.ParticlePlay("LightningTier2Effect", edge.position, Quaternion.identity, Vector3.one);
                AudioManager.Instance.Playsfx("arrow_lightning");
                break;
            case 3:
                GameManager.Instance.cameraShake.ShakeCamera(0.33f, 0.015f);
                SpriteParticleManager.Instance.ParticlePlay("LightningTier3Effect", edge.position, Quaternion.identity, Vector3.one);
                AudioManager.Instance.Playsfx("arrow_lightning");
                break;
            case 4:
                GameManager.Instance.cameraShake.ShakeCamera(0.4f, 0.02f);
                SpriteParticleManager.Instance.ParticlePlay("LightningTier4Effect", edge.position, Quaternion.identity, Vector3.one);
                AudioManager.Instance.Playsfx("arrow_lightning");
                break;
        }
        Character.Instance.isShoot = false;
        Character.Instance.MotionIdle();
        if (col.gameObject.CompareTag("Enemy"))
        {
            Enemy enemy = col.gameObject.GetComponent<Enemy>();
            if (enemy != null)
                enemy.HurtDamage(this.damage);
        }
        gameObject.SetActive(false);
    }
}
