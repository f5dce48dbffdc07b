/*
 * Builds the root objects of the three play scenes and returns them as one list, choosing the mode
 * from the scene number. Scene 2 adds a stage manager and a goal block, 3 adds the genocide
 * manager and a floor, and any other number builds infinity's full climb. The list is filled in a
 * fixed order because later pieces take references to earlier ones. PlayUI writes texts into
 * GameManager and Character and hands the camera to UIManager. Block, ArrowObject and the small
 * helpers build the repeated parts; shared prefabs come from Scenes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Scenes 1 (infinity), 2 (stage: training and stage mode) and 3 (genocide): camera, managers, the
/// character with its bows and arrows, the play UI, blocks, enemies, hazards and background.
/// World units: the camera shows 5.6 x 10 (720 x 1280 pixels, 128 a unit).
/// </summary>
public static class PlayScenes
{
    public static IEnumerable<GameObject> Build(int scene)
    {
        // Scene 1, or any number other than 2 and 3, leaves both flags false and builds infinity.
        bool stage = scene == 2, genocide = scene == 3;
        List<GameObject> roots = new List<GameObject>();

        GameObject audio = Root("AudioManager");
        audio.AddComponent<AudioManager>();
        GameObject social = Root("SocialPlatform");
        social.AddComponent<SocialPlatformManager>();
        roots.Add(audio);
        roots.Add(social);
        // Each play scene gets one BlockSpriteManager, holding the seven block sprites for the
        // BlockTypeSet on every block.
        roots.Add(BlockSprites());

        GameObject rig = Root("CameraRig");
        TargetFollowY follow = rig.AddComponent<TargetFollowY>();
        // The follow offset is a private serialized field, hence Set.
        Set(follow, "offsetY", 1.5f);
        GameObject camGo = Make("Main Camera", rig, 0, 0);
        // Make places it at the origin; a z of -10 then puts the camera ten units behind the z = 0
        // plane everything else is built on.
        camGo.transform.localPosition = new Vector3(0, 0, -10);
        // The MainCamera tag is what Camera.main looks up.
        camGo.tag = "MainCamera";
        Camera cam = camGo.AddComponent<Camera>();
        CameraShake shake = camGo.AddComponent<CameraShake>();
        roots.Add(rig);

        GameObject gmGo = Root("GameManager");
        GameManager gm = gmGo.AddComponent<GameManager>();
        gm.targetFollowY = follow;
        gm.cameraShake = shake;
        // 2.8 is half the 5.6-unit view width, so these markers sit on the view's left and right
        // edges.
        gm.maxLeftTrans = Make("MaxLeft", gmGo, -2.8f, 0).transform;
        gm.maxRightTrans = Make("MaxRight", gmGo, 2.8f, 0).transform;
        Set(gm, "blastHorizontalSrc", Scenes.BlastHorizontalPrefab);
        Set(gm, "blastVerticalSrc", Scenes.BlastVerticalPrefab);
        Set(gm, "IcicleSrc", Scenes.IciclePrefab);
        roots.Add(gmGo);
        if (stage)
        {
            GameObject sgm = Root("StageGameManager");
            StageGameManager s = sgm.AddComponent<StageGameManager>();
            roots.Add(sgm);
            // Right after this Add, the goal block is the list's last entry, which is why the Set
            // below directly follows it.
            roots.Add(Block(null, "GoalBlock", -0.8f, 2.4f, "width_middle"));
            Set(s, "goalBlock", roots[roots.Count - 1]);
        }
        if (genocide)
        {
            GameObject gen = Root("GenocideManager");
            gen.AddComponent<GenocideManager>();
            roots.Add(gen);
        }

        // Start positions rest the character on the ground. StartBlock is centred at y -0.96 and
        // is 0.3 high, so its top is -0.81. Genocide's floor at -0.85 has its top at -0.7. The
        // body collider starts at the character's origin.
        Character ch = CharacterObject(genocide ? 0f : -1.66f, genocide ? -0.7f : -0.81f);
        // Stage scenes set training and stage mode together from the same flag.
        ch.isTrainingMode = stage;
        ch.isStageMode = stage;
        ch.isGenocideMode = genocide;
        // A stage starts with 8 of 8 arrows, other modes with 5 of 5. PlayUI copies the maximum
        // into UIManager, so it must be set before that call.
        ch.leftArrowMaxCount = ch.leftArrowCount = stage ? 8 : 5;
        ch.oneMoreSafeBlockSrc = Scenes.SafeBlockPrefab;
        roots.Add(ch.gameObject);

        // PlayUI needs the GameManager, character and camera already built, since it writes its
        // texts and objects into them.
        roots.Add(PlayUI(gm, ch, cam, stage));

        if (genocide)
        {
            GameObject floor = Block(null, "Floor", 0, -0.85f, "width_large");
            // Widens Block's default 1.2 to 5.6, the full view width, keeping the 0.3 height.
            floor.GetComponent<BoxCollider2D>().size = new Vector2(5.6f, 0.3f);
            // The same-sized trigger is centred 0.3 above the floor's centre, so it spans -0.7 to
            // -0.4, resting on the floor's top face.
            GameObject trigger = Make("FloorTrigger", floor, 0, 0.3f);
            Box(trigger, 5.6f, 0.3f, null, true);
            trigger.AddComponent<GenocideFloorEnemyTrigger>();
            roots.Add(floor);
        }
        else
        {
            // StartBlock lies under the character's start x of -1.66.
            roots.Add(Block(null, "StartBlock", -1.66f, -0.96f, "width_middle"));
            roots.Add(Block(null, "Block2", 0.8f, 0.6f, "width_middle"));
            // Only infinity gets the full climb; a stage scene keeps just these two blocks plus
            // its goal block.
            if (!stage) Level(roots);
        }

        GameObject bg = Root("BackGround");
        BackGroundLooping loop = bg.AddComponent<BackGroundLooping>();
        loop.moveRatio = 0.5f;
        for (int i = 1; i <= 3; i++)
        {
            GameObject s = Make("BackGroundSprite" + i, bg);
            // Each background sprite is scaled to the 5.6 x 10 view, and all three sit at the
            // root's origin with no sprite assigned.
            s.transform.localScale = new Vector3(5.6f, 10f, 1f);
            s.AddComponent<SpriteRenderer>();
        }
        roots.Add(bg);
        return roots;
    }

    /// <summary>Infinity's climb: moving, breaking and smite blocks, enemies, the middle boss and hazards.</summary>
    static void Level(List<GameObject> roots)
    {
        // The blocks climb from y 2.4 to 7.2 in steps of 1.6, alternating between the left and
        // right of the view.
        GameObject disposable = Block(null, "DisposableBlock", -0.8f, 2.4f, "width_middle");
        disposable.AddComponent<BlockDisposable>();
        roots.Add(disposable);

        GameObject rust = Block(null, "RustBlock", 1.0f, 4.0f, "width_middle");
        // The rust timer sits 0.4 above its block, with an Image and a Text as its circleImg and
        // leftTimeText.
        RustBlockTimer timer = Make("RustTimer", rust, 0, 0.4f).AddComponent<RustBlockTimer>();
        timer.circleImg = timer.gameObject.AddComponent<Image>();
        timer.leftTimeText = Label("RustTimeLeft", timer.gameObject);
        roots.Add(rust);

        GameObject moving = Block(null, "MovingBlock", -1.3f, 5.6f, "width_middle");
        // The body is kinematic, so it moves only when a script moves it, not under gravity or
        // collisions.
        moving.AddComponent<Rigidbody2D>().isKinematic = true;
        Set(moving.AddComponent<BlockMove>(), "moveTargetPosition", new Vector3(0.6f, 0, 0));
        roots.Add(moving);
        roots.Add(Block(null, "TopBlock", 0.8f, 7.2f, "width_middle"));

        // The height_large kind makes this a tall 0.3 x 1.2 block, tagged BreakBlock.
        GameObject smite = Block(null, "SmiteBlock", 2.3f, 2.2f, "height_large");
        smite.tag = "BreakBlock";
        smite.AddComponent<BlockSmite>();
        roots.Add(smite);

        GameObject enemy = Scenes.EnemyObject("Enemy1", 3);
        enemy.transform.position = new Vector3(2.0f, 1.3f, 0);
        roots.Add(enemy);

        GameObject boss = Scenes.EnemyObject("MiddleBoss", 10);
        boss.transform.position = new Vector3(1.8f, 9.6f, 0);
        EnemyMiddleController mid = boss.AddComponent<EnemyMiddleController>();
        mid.myHeightTrans = Make("BossHeight", boss).transform;
        // Looked up by name in the roots list, so TopBlock has to be added before this lookup;
        // otherwise Find returns null.
        mid.smashBlockObject = roots.Find(r => r.name == "TopBlock");
        roots.Add(boss);

        // The barricade stands at x -2.65, just inside the left edge at -2.8, as a 0.3 x 0.8
        // trigger on the Hazard layer.
        GameObject barricade = Root("Barricade", -2.65f, 0.6f);
        barricade.tag = "Barricade";
        Box(barricade, 0.3f, 0.8f, "Hazard", true);
        barricade.AddComponent<SpriteRenderer>();
        barricade.AddComponent<Barricade>();
        roots.Add(barricade);

        GameObject icicle = Scenes.IcicleObject(2.6f, 3.2f);
        // The icicle is turned 180 degrees about z, upside down compared with how IcicleObject
        // returns it.
        icicle.transform.rotation = Quaternion.Euler(0, 0, 180);
        roots.Add(icicle);

        GameObject poison = Root("PoisonSkill", -2.0f, 4.5f);
        PoisonSkill ps = poison.AddComponent<PoisonSkill>();
        // Offsets are local to the skill at (-2.0, 4.5), so SpawnPoint2 ends up at (-2.0, 5.7) in
        // world space.
        ps.enemySpawnPoint = new[]
        {
            Make("SpawnPoint1", poison, 0.6f, 0.8f).transform, Make("SpawnPoint2", poison, 0, 1.2f).transform,
            Make("SpawnPoint3", poison, 0.3f, 0.6f).transform
        };
        roots.Add(poison);

        GameObject stronger = Root("StrongerSkill", 2.4f, 5.5f);
        stronger.AddComponent<StrongerSkill>();
        roots.Add(stronger);

        GameObject mine = Root("Mine", 1.8f, 3.0f);
        // The layer is set directly rather than through Box, since the mine uses a circle trigger
        // of radius 0.3.
        mine.layer = LayerMask.NameToLayer("Hazard");
        Circle(mine, 0.3f, true);
        GameObject warning = Make("MineWarning", mine);
        warning.AddComponent<SpriteRenderer>();
        Set(mine.AddComponent<Obstacle_Explosion>(), "warningTrans", warning.transform);
        roots.Add(mine);
    }

    /// <summary>A block on the Block layer (1.2 x 0.3, or 0.3 x 1.2 for the tall kinds) with its type.</summary>
    public static GameObject Block(GameObject parent, string name, float x, float y, string kind)
    {
        // With no parent, the block becomes an inactive root at world (x, y); with a parent, it
        // becomes a child at local (x, y).
        GameObject go = parent == null ? Root(name, x, y) : Make(name, parent, x, y);
        // Any kind starting with "height" is 0.3 x 1.2, and every other kind is 1.2 x 0.3,
        // whatever its size word.
        bool tall = kind.StartsWith("height");
        Box(go, tall ? 0.3f : 1.2f, tall ? 1.2f : 0.3f, "Block");
        Make(name + "Sprite", go).AddComponent<SpriteRenderer>();
        // The kind string matches the names BlockSprites loads, e.g. width_middle.
        go.AddComponent<BlockTypeSet>().blockName = kind;
        go.AddComponent<StageType>();
        return go;
    }

    /// <summary>The scene's block art (BlockTypeSet asks it for "multiple/" + blockName).</summary>
    static GameObject BlockSprites()
    {
        GameObject go = Root("BlockSpriteManager");
        BlockSpriteManager m = go.AddComponent<BlockSpriteManager>();
        m.multipleWidthSmall = Sprite("width_small");
        m.multipleWidthMiddle = Sprite("width_middle");
        m.multipleWidthMiddleBreak = Sprite("width_middle_break");
        m.multipleWidthLarge = Sprite("width_large");
        m.multipleHeightSmall = Sprite("height_small");
        m.multipleHeightLarge = Sprite("height_large");
        m.multipleHeightLargeBreak = Sprite("height_large_break");
        return go;
    }

    static Sprite Sprite(string kind)
    {
        // Loads Blocks/multiple/<kind> at build time; a kind with no registered sprite gives null.
        return Resources.Load<Sprite>("Blocks/multiple/" + kind);
    }

    /// <summary>
    /// The archer: body and hit box, legs and chest joints (the chest turns with the aim), the bow
    /// pivot, string lines, aim lines, the move arrow and the seven attack arrows.
    /// </summary>
    static Character CharacterObject(float x, float y)
    {
        GameObject go = Root("Character", x, y);
        go.layer = LayerMask.NameToLayer("Character");
        go.tag = "Player";
        // Heavy enough that a deadly knock (an impulse of 60 to 75) throws it a few units, not off the level.
        go.AddComponent<Rigidbody2D>().mass = 10f;
        // The 0.32 x 0.72 body has its centre raised 0.36, so the box spans from the origin up to
        // 0.72 and the origin marks the feet.
        BoxCollider2D body = Box(go, 0.32f, 0.72f);
        body.offset = new Vector2(0, 0.36f);
        GameObject hit = Make("HitBox", go);
        hit.tag = "Player";
        // The hit box is narrower, 0.24 x 0.6, with the same centre, so it spans 0.06 to 0.66
        // inside the body box, on its own layer.
        BoxCollider2D hitBox = Box(hit, 0.24f, 0.6f, "CharacterHitBox");
        hitBox.offset = new Vector2(0, 0.36f);
        Character c = go.AddComponent<Character>();
        c.charBlockCollider = body;
        c.charHitCollider = hitBox;

        GameObject bot = Make("Bot", go);
        c.botJointTrans = bot.transform;
        c.anim_bot = bot.AddComponent<Animator>();
        // The chest sits 0.45 above the legs joint. The bow position, right arm and ultimate
        // effect are its children, so they turn with it.
        GameObject chest = Make("Chest", bot, 0, 0.45f);
        c.chestJointTrans = chest.transform;
        chest.AddComponent<Animator>();
        GameObject bowPosition = Make("BowPosition", chest, 0.12f, 0);
        c.bowPosition = bowPosition.transform;
        c.bowPositionPivot = Make("BowPivot", bowPosition).transform;
        GameObject arm = Make("RightArm", chest, 0.05f, 0);
        c.rightArmTrans = arm.transform;
        c.handPosition = Make("Hand", arm).transform;
        c.ultFxAnim = Add<Animator>("UltFx", chest);
        // There are three sprite renderers: legs, chest, and a head 0.2 above the chest.
        c.renderers = new Renderer[]
        {
            bot.AddComponent<SpriteRenderer>(), chest.AddComponent<SpriteRenderer>(), Add<SpriteRenderer>("Head", chest, 0, 0.2f)
        };
        c.lineRenderer1 = Add<LineRenderer>("String1", go);
        c.lineRenderer2 = Add<LineRenderer>("String2", go);

        // Both arrow pivots sit under BowPosition, so the arrows parented to them follow the
        // chest's aim.
        GameObject move = Make("MoveArrow", bowPosition);
        c.moveArrow = move.transform;
        c.myArrow = ArrowObject<Arrow>("Arrow", move);
        GameObject attack = Make("AttackArrow", bowPosition);
        c.attackArrow = attack.transform;
        c.myExplosionArrow = ArrowObject<Arrow_Explosion>("ExplosionArrow", attack);
        c.myPoisonArrow = ArrowObject<Arrow_Poison>("PoisonArrow", attack);
        c.myFreezeArrow = ArrowObject<Arrow_Freeze>("FreezeArrow", attack);
        c.myLightningArrow = ArrowObject<Arrow_Lightning>("LightningArrow", attack);
        c.myStrongerArrow = ArrowObject<Arrow_Stronger>("StrongerArrow", attack);
        c.myMultipleArrow = MultipleArrow("MultipleArrow", attack);
        c.myUltimateArrow = UltimateArrow(attack);
        c.paras = new[] { AimLine("AimLine", go, move.transform), AimLine("AttackAimLine", go, attack.transform) };
        return c;
    }

    static ParabolaTrajectory AimLine(string name, GameObject parent, Transform start)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<LineRenderer>();
        ParabolaTrajectory p = go.AddComponent<ParabolaTrajectory>();
        Set(p, "startTrans", start);
        return p;
    }

    /// <summary>
    /// An arrow: a body held kinematic on the bow, a small solid box on the Arrow layer, its tip
    /// (edge), and the trigger its type splashes with. The lightning box sits on the arrow itself, so
    /// it wakes before the arrow's OnEnable sizes it.
    /// </summary>
    static T ArrowObject<T>(string name, GameObject parent) where T : Arrow
    {
        GameObject go = Make(name, parent);
        go.layer = LayerMask.NameToLayer("Arrow");
        go.AddComponent<Rigidbody2D>().isKinematic = true;
        Make(name + "Sprite", go).AddComponent<SpriteRenderer>();
        // Lightning replaces the small box with a 0.05 circle as its solid part. It adds a 0.1 x
        // 10 trigger, as tall as the view, and SplashLightning on the arrow itself.
        if (typeof(T) == typeof(Arrow_Lightning))
        {
            Circle(go, 0.05f, false);
            Box(go, 0.1f, 10f, null, true);
            go.AddComponent<SplashLightning>();
        }
        else
        {
            Box(go, 0.1f, 0.1f);
        }
        // Explosion and freeze splash through a child trigger circle of radius 0.25 on the Arrow
        // layer; other arrow types get no splash child.
        if (typeof(T) == typeof(Arrow_Explosion) || typeof(T) == typeof(Arrow_Freeze))
        {
            GameObject splash = Make(name + "Splash", go);
            splash.layer = go.layer;
            Circle(splash, 0.25f, true);
            if (typeof(T) == typeof(Arrow_Explosion)) splash.AddComponent<SplashDamage>();
            else splash.AddComponent<SplashFreeze>();
        }
        // The arrow script is added last, after its colliders and splash child exist.
        T arrow = go.AddComponent<T>();
        // The tip marker sits 0.05 along local x, on the front face of the 0.1-wide box.
        arrow.edge = Make(name + "Edge", go, 0.05f, 0).transform;
        return arrow;
    }

    /// <summary>Seven child arrows, as many as the highest tier fires.</summary>
    static Arrow_Multiple MultipleArrow(string name, GameObject parent)
    {
        GameObject go = Make(name, parent);
        // Creates seven plain arrows named name1 to name7, each with its own body and colliders.
        Arrow[] arrows = new Arrow[7];
        for (int i = 0; i < arrows.Length; i++) arrows[i] = ArrowObject<Arrow>(name + (i + 1), go);
        Arrow_Multiple m = go.AddComponent<Arrow_Multiple>();
        Set(m, "arrows", arrows);
        return m;
    }

    /// <summary>Three slots fanned 10 degrees apart, each with one child arrow per type.</summary>
    static Arrow_Ultimate UltimateArrow(GameObject parent)
    {
        GameObject go = Make("UltimateArrow", parent);
        Transform[] slots = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject slot = Make("UltimateSlot" + (i + 1), go);
            // Slot i is turned 10 - 10i degrees: slot 1 at 10, slot 2 at 0 and slot 3 at -10.
            slot.transform.localRotation = Quaternion.Euler(0, 0, 10f - 10f * i);
            slots[i] = slot.transform;
            // Each slot gets one arrow of every type, named after the type in capitals. No field
            // holds these arrows; they exist only as children of the slots given to
            // Arrow_Ultimate.
            ArrowObject<Arrow_Explosion>("EXPLOSION", slot);
            ArrowObject<Arrow_Poison>("POISON", slot);
            ArrowObject<Arrow_Freeze>("FREEZE", slot);
            ArrowObject<Arrow_Lightning>("LIGHTNING", slot);
            ArrowObject<Arrow_Stronger>("STRONGER", slot);
            // MULTIPLE adds its own seven plain arrows, so a slot holds 12 arrow objects and the
            // three slots hold 36.
            MultipleArrow("MULTIPLE", slot);
        }
        Arrow_Ultimate u = go.AddComponent<Arrow_Ultimate>();
        Set(u, "slots", slots);
        return u;
    }

    /// <summary>
    /// UIManager with its overlays, texts, popups and star rows; the touch surface and pad. Every UI
    /// animator runs on unscaled time, as the popups play while the game is frozen.
    /// </summary>
    static GameObject PlayUI(GameManager gm, Character ch, Camera cam, bool stage)
    {
        GameObject go = Root("UI");
        UIManager ui = go.AddComponent<UIManager>();
        ui.how2playObj = Label("How2Play", go, "Press, drag back and release to shoot").gameObject;
        Set(ui, "touchBlockObj", Make("TouchBlock", go));
        Set(ui, "loadingObj", Label("Loading", go, "Loading...").gameObject);
        Set(ui, "mainCamera", cam);
        GameObject triple = Make("TripleSelecter", go);
        triple.SetActive(false); // shown by every third CallTripleSelecter
        Set(ui, "tripleSelecter", triple.AddComponent<TripleSelecter>());

        GameObject inGame = Make("InGame", go);
        Set(ui, "inGameObj", inGame);
        // The score text sits in the UI's InGame group but goes into GameManager's private field.
        Set(gm, "scoreText", Label("Score", inGame));
        ch.arrowLeftText = Label("ArrowsLeft", inGame);
        ch.arrowLeftTextMax = Label("ArrowsMax", inGame);
        ui.stageText = Label("StageLabel", inGame);
        Set(ui, "attackModeOnButton", Label("AttackModeOn", inGame, "switch to the attack arrow").gameObject);
        Set(ui, "attackModeOffButton", Label("AttackModeOff", inGame, "switch to the move arrow").gameObject);
        Set(ui, "notEnoughArrow", Label("NotEnoughArrow", inGame, "Not enough arrows!").gameObject);
        ui.damageTextGroup = Make("DamageTexts", inGame).transform;
        ui.damageTextSrcObj = Scenes.DamageTextPrefab;
        // Live stars exist only in stage scenes; elsewhere the character's stageStarShow stays
        // unassigned.
        if (stage)
        {
            GameObject live = Make("LiveStars", inGame);
            StageStarShow show = live.AddComponent<StageStarShow>();
            Set(show, "stars", Stars("LiveStar", live));
            ch.stageStarShow = show;
        }

        GameObject oneMore = Make("OneMore", go);
        Label("OneMoreTitle", oneMore, "Continue?");
        // gameOverObj is the OneMore continue panel, which has both a plain yes option and an ad
        // yes option.
        Set(ui, "gameOverObj", oneMore);
        Set(ui, "oneMoreYesText", Label("OneMoreYesText", oneMore, "Yes").gameObject);
        Set(ui, "oneMoreYesImg", Label("OneMoreYesAd", oneMore, "Yes (watch an ad)").gameObject);
        Set(ui, "pauseObj", Label("Pause", go, "Paused").gameObject);

        GameObject score = Make("ScoreScene", go);
        Set(ui, "scoreScene", score);
        Set(ui, "scoreText", Label("ScoreResult", score));
        Set(ui, "bestScoreText", Label("BestScore", score));
        Set(ui, "totalScoreText", Label("TotalScore", score));
        ui.infinityAnim = Anim(score);

        ui.twoStarCount = 3;
        ui.oneStarCount = 5;
        // This copies the character's maximum set in Build: 8 in a stage scene, 5 otherwise.
        ui.limitArrowCount = ch.leftArrowMaxCount;
        ui.popupClear = Make("PopupClear", go);
        Label("ClearTitle", ui.popupClear, "STAGE CLEAR");
        ui.clearPopupAnim = Anim(ui.popupClear);
        ui.popStar = PopupStars("ClearStar", ui.popupClear);
        ui.clearNextButton = NextButton("ClearNext", ui.popupClear);
        ui.popupFailed = Make("PopupFailed", go);
        Label("FailedTitle", ui.popupFailed, "STAGE FAILED");
        ui.popStarFail = PopupStars("FailedStar", ui.popupFailed);
        ui.failedNextButton = NextButton("FailedNext", ui.popupFailed);
        ui.bowUpgradePopup = Make("BowUpgradePopup", go);
        Label("BowUpgradeTitle", ui.bowUpgradePopup, "Your bow levels up!");
        ui.bowUpgradeAnim = Anim(ui.bowUpgradePopup);
        ui.bowModelTrans = Make("UpgradeBowModel", ui.bowUpgradePopup).transform;
        ui.arrowModelTrans = Make("UpgradeArrowModel", ui.bowUpgradePopup).transform;
        ui.bowUpgradeInfoLv = Label("UpgradeLevel", ui.bowUpgradePopup);

        // The pad and the panel are children of the UI root, but the character holds the
        // references to them.
        GameObject pad = Make("TouchPad", go);
        ch.touchPad = pad.AddComponent<TouchPad>();
        ch.touchPanel = Make("TouchPanel", go).AddComponent<TouchPanel>();
        return go;
    }

    static Animator Anim(GameObject go)
    {
        Animator a = go.AddComponent<Animator>();
        a.updateMode = AnimatorUpdateMode.UnscaledTime;
        return a;
    }

    static GameObject[] Stars(string name, GameObject parent)
    {
        // Returns three "*" labels named name1 to name3, in that order.
        return new[] { Label(name + "1", parent, "*").gameObject, Label(name + "2", parent, "*").gameObject, Label(name + "3", parent, "*").gameObject };
    }

    static PopupStar PopupStars(string name, GameObject parent)
    {
        GameObject row = Make(name + "s", parent);
        PopupStar p = row.AddComponent<PopupStar>();
        // stars is a private field, filled through Set as for the live star row.
        Set(p, "stars", Stars(name, row));
        return p;
    }

    static Button NextButton(string name, GameObject parent)
    {
        GameObject go = Make(name, parent);
        Button b = go.AddComponent<Button>();
        // An Image on the button's own object serves as its target graphic, and the Next label is
        // a child.
        b.targetGraphic = go.AddComponent<Image>();
        Label(name + "Label", go, "Next");
        return b;
    }
}
