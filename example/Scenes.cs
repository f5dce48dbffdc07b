using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Unity's project side: the layer matrix, the assets under Resources, and the four scenes of the
/// build (0 main menu, 1 infinity, 2 stage, 3 genocide).
/// </summary>
public static class Scenes
{
    static readonly string[] TierNames =
    {
        "Tier_{0}_explosion", "Tier_{0}_poison", "Tier_{0}_Multiple", "Tier_{0}_Lightning", "Tier_{0}_Frost", "Tier_{0}_stronger"
    };

    static readonly string[] Particles =
    {
        "Boom", "Lightning", "HOS", "HOS_Reverse", "StrongerEnergyCharging", "Save", "EnemySpawn", "disableStar",
        "MultipleTier4Effect", "MultipleTier3Effect", "MultipleTier2Effect", "MultipleTier1Effect", "ExplosionTier4Effect2",
        "FreezeTier4Effect2", "PoisonTier4Effect2", "LightningTier4Effect2", "StrongerTier4Effect2"
    };

    static readonly string[] SpriteParticles =
    {
        "StrongerTier1Effect", "LightningTier1Effect", "FreezeTier1Effect", "ExplosionTier1Effect", "PoisonTier1Effect",
        "StrongerTier2Effect", "LightningTier2Effect", "FreezeTier2Effect", "ExplosionTier2Effect", "PoisonTier2Effect",
        "StrongerTier3Effect", "LightningTier3Effect", "FreezeTier3Effect", "ExplosionTier3Effect", "PoisonTier3Effect",
        "StrongerTier4Effect", "LightningTier4Effect", "FreezeTier4Effect", "ExplosionTier4Effect", "PoisonTier4Effect",
        "WindEffect"
    };

    /// <summary>Prefabs that scene fields point at (made by Register).</summary>
    public static GameObject DamageTextPrefab, BlastHorizontalPrefab, BlastVerticalPrefab, IciclePrefab, SafeBlockPrefab;

    /// <summary>Registers the layer matrix, every prefab the scripts load and the four scene builders.</summary>
    public static void Register()
    {
        // No run calls the cross-promotion server's fixed address: it goes to this machine instead.
        if (Environment.GetEnvironmentVariable("WWW_HOST_MAP") == null)
            Environment.SetEnvironmentVariable("WWW_HOST_MAP", "203.0.113.10=127.0.0.1:8765");
        Layers();

        GameObject tele = Root("TeleBow");
        tele.AddComponent<Animator>();
        Add<Animator>("Model", tele).gameObject.AddComponent<SpriteRenderer>();
        Resource("Bow/TeleBow", tele);
        foreach (string format in TierNames)
            for (int level = 1; level <= 4; level++) BowAndArrow(string.Format(format, level));
        BowAndArrow("Ultimate");

        foreach (string name in Particles)
        {
            GameObject p = Root(name);
            p.AddComponent<ParticleSystem>();
            Resource("Prefabs/Particles/" + name, p);
        }
        foreach (string name in SpriteParticles)
        {
            GameObject p = Root(name);
            p.AddComponent<Animator>();
            p.AddComponent<SpriteRenderer>();
            p.AddComponent<SpriteParticle>();
            Resource("Prefabs/Particles/" + name, p);
        }

        GameObject enemy = EnemyObject("Enemy", 2);
        enemy.AddComponent<EnemyController2>();
        Resource("Prefabs/Enemy", enemy);
        Resource("Prefabs/Enemy_Poison_mini", EnemyObject("Enemy_Poison_mini", 1));
        GameObject rock = Root("BossRock");
        rock.tag = "BreakBlockEnemy";
        Box(rock, 0.4f, 0.4f, "Enemy");
        rock.AddComponent<SpriteRenderer>();
        rock.AddComponent<BossRock>();
        Resource("BossRock", rock);

        DamageTextPrefab = Root("DamageText");
        Label("DamageNumber", DamageTextPrefab);
        DamageTextPrefab.AddComponent<DamageText>();
        Host.MakeAsset(DamageTextPrefab);
        BlastHorizontalPrefab = Host.MakeAsset(Blast("BlastHorizontal", 5.6f, 0.5f));
        BlastVerticalPrefab = Host.MakeAsset(Blast("BlastVertical", 0.5f, 10f));
        IciclePrefab = Host.MakeAsset(IcicleObject(0, 0));
        SafeBlockPrefab = Host.MakeAsset(PlayScenes.Block(null, "SafeBlock", 0, 0, "width_middle"));

        Register(0, "main menu", MainMenuScene.Build);
        Register(1, "infinity", () => PlayScenes.Build(1));
        Register(2, "stage", () => PlayScenes.Build(2));
        Register(3, "genocide", () => PlayScenes.Build(3));
    }

    static void Register(int index, string name, Func<IEnumerable<GameObject>> build)
    {
        Host.RegisterScene(index, () =>
        {
            Host.Print("Scene " + index + " (" + name + ") loaded");
            return build();
        });
    }

    /// <summary>Arrows fly through their shooter and each other; hazards touch only the character.</summary>
    static void Layers()
    {
        int arrow = LayerMask.NameToLayer("Arrow"), hazard = LayerMask.NameToLayer("Hazard");
        foreach (string other in new[] { "Default", "UI", "Character", "CharacterHitBox", "MoveCharacter", "Arrow", "Hazard" })
            Physics2D.IgnoreLayerCollision(arrow, LayerMask.NameToLayer(other));
        foreach (string other in new[] { "Default", "UI", "MoveCharacter", "Block", "Enemy", "Hazard" })
            Physics2D.IgnoreLayerCollision(hazard, LayerMask.NameToLayer(other));
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("CharacterHitBox"), LayerMask.NameToLayer("Block"));
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Enemy"), LayerMask.NameToLayer("Enemy"));
    }

    /// <summary>"Bow/name" (a bow with its string ends) and "Arrow/name" (the arrow's model).</summary>
    static void BowAndArrow(string name)
    {
        GameObject bow = Root(name);
        bow.AddComponent<Animator>();
        Make("Sprite", bow).AddComponent<SpriteRenderer>();
        BowString s = bow.AddComponent<BowString>();
        s.bowStringUp = Make("StringUp", bow, 0, 0.25f).transform;
        s.bowStringDown = Make("StringDown", bow, 0, -0.25f).transform;
        s.stringColor = Color.white;
        Resource("Bow/" + name, bow);

        GameObject arrow = Root(name);
        Make("Sprite", arrow).AddComponent<SpriteRenderer>();
        Resource("Arrow/" + name, arrow);
    }

    /// <summary>An enemy: tagged "Enemy", a solid box on the Enemy layer, a kinematic body and a sprite.</summary>
    public static GameObject EnemyObject(string name, int hp)
    {
        GameObject go = Root(name);
        go.tag = "Enemy";
        go.AddComponent<Rigidbody2D>().isKinematic = true;
        Box(go, 0.4f, 0.4f, "Enemy");
        go.AddComponent<SpriteRenderer>();
        Set(go.AddComponent<Enemy>(), "maxHp", hp);
        return go;
    }

    /// <summary>An icicle: a hazard trigger that flies along its right once fired.</summary>
    public static GameObject IcicleObject(float x, float y)
    {
        GameObject go = Root("Icicle", x, y);
        Box(go, 0.4f, 0.15f, "Hazard", true);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Icicle>();
        return go;
    }

    /// <summary>
    /// The middle boss's blast across the world's origin: a band (its box) that blinks a warning, then
    /// explodes and kills a character still inside (Obstacle_Explosion, whose own circle is a dot).
    /// </summary>
    static GameObject Blast(string name, float w, float h)
    {
        GameObject go = Root(name);
        Box(go, w, h, "Hazard", true);
        Circle(go, 0.01f, true);
        GameObject warning = Make("Warning", go);
        warning.AddComponent<SpriteRenderer>();
        Obstacle_Explosion ob = go.AddComponent<Obstacle_Explosion>();
        Set(ob, "warningTrans", warning.transform);
        return go;
    }
}
