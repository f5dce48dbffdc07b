/*
 * Builds the main menu's four root objects: an audio manager, a social platform manager, the
 * MainUI canvas and a cross-promotion root, returned in that order. Build creates every object and
 * writes into the fields of MainUIManager, PlayButton, BowUpgrade, RuneSpriteSelecter and the
 * cross-promotion manager. StageButton and Panel build the repeated stage buttons and upgrade
 * panels. The roots come from Root, so they stay inactive while everything is wired. Most visible
 * parts are Text labels or empty objects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Scene 0, the main menu: rune pick, bow info popup with the 20 stage buttons, bow upgrade screen,
/// popups, cross-promotion and sign-in.
/// </summary>
public static class MainMenuScene
{
    /// <summary>
    /// Panel indexes this by (int)type, so the order has to follow EBOWTYPE's numeric order. The
    /// entry picked names that panel's objects, e.g. ExplosionPanel, ExplosionSelecter,
    /// ExplosionList.
    /// </summary>
    static readonly string[] Types = { "Explosion", "Poison", "Multiple", "Lightning", "Freeze", "Stronger" };

    public static IEnumerable<GameObject> Build()
    {
        GameObject audio = Root("AudioManager");
        audio.AddComponent<AudioManager>();
        GameObject social = Root("SocialPlatform");
        social.AddComponent<SocialPlatformManager>();

        GameObject canvas = Root("MainUI");
        MainUIManager ui = canvas.AddComponent<MainUIManager>();

        // MainScene holds the rune pick screen: rune circle, rune image, play buttons, social
        // buttons and the target transforms below.
        GameObject main = Make("MainScene", canvas);
        ui.mainSceneObj = main;
        ui.mainRotateZ = Add<RotateLocalZ>("RuneCircle", main);
        ui.mainAnim = Add<Animator>("MainRune", main);
        Image rune = Add<Image>("RuneImage", main);
        RuneSpriteSelecter runes = rune.gameObject.AddComponent<RuneSpriteSelecter>();
        runes.myImage = rune;
        // Resources.Load runs while the scene is built, so these sprites must already be
        // registered under these paths. A path with nothing behind it leaves the field null.
        runes.explosion = Resources.Load<Sprite>("Runes/explosion");
        runes.poison = Resources.Load<Sprite>("Runes/poison");
        runes.multiple = Resources.Load<Sprite>("Runes/multiple");
        // Field names and asset names differ here: thunder takes the lightning sprite, frost takes
        // freeze and smite takes stronger.
        runes.thunder = Resources.Load<Sprite>("Runes/lightning");
        runes.frost = Resources.Load<Sprite>("Runes/freeze");
        runes.smite = Resources.Load<Sprite>("Runes/stronger");
        runes.ultimate = Resources.Load<Sprite>("Runes/ultimate");
        ui.selectMessage = Label("SelectMessage", main, "Pick a rune").gameObject;
        PlayButton play = Make("PlayButtons", main).AddComponent<PlayButton>();
        play.playButton = Label("Play", play.gameObject, "PLAY").gameObject;
        play.infinityButton = Label("Infinity", play.gameObject, "INFINITY").gameObject;
        play.infinityButton.AddComponent<RectTransform>();
        ui.noADS = Label("NoADS", main, "Remove ads").gameObject;
        FacebookAndRate fr = Make("FacebookAndRate", main).AddComponent<FacebookAndRate>();
        fr.facebook = Label("Facebook", fr.gameObject, "Like us").gameObject;
        fr.rate = Label("Rate", fr.gameObject, "Rate us").gameObject;
        ui.shadowAnim = Add<Animator>("Shadow", main);
        ui.guideHand = Label("GuideHand", main, "(guide hand)").gameObject;
        // These are empty transforms that carry only a local position: MainTarget at (0, -300),
        // SelectTarget at (0, -400) and StageTarget at (-200, 100).
        ui.mainTarget = Make("MainTarget", main, 0, -300).transform;
        ui.selectTarget = Make("SelectTarget", main, 0, -400).transform;
        ui.stageTargetTrans = Make("StageTarget", main, -200, 100).transform;

        ui.backGroundGroup = Make("BackGround", canvas);
        GameObject popup = Make("BowInfoPopup", canvas);
        ui.selectedBowPopup = popup;
        ui.bowPopupAnim = popup.AddComponent<Animator>();
        GameObject info = Make("BowInfo", popup);
        ui.bowInfoTypeText = Label("BowInfoType", info);
        ui.bowInfoLevelText = Label("BowInfoLevel", info);
        ui.bowInfoCommentText = Label("BowInfoComment", info);
        ui.bowInfoDamageText = Label("BowInfoDamage", info);
        ui.bowModelTrans = Make("BowModel", popup).transform;
        ui.arrowModelTrans = Make("ArrowModel", popup).transform;
        GameObject stages = Make("Stages", popup);
        // Stages 1 to 20 are created in order, so stage n becomes the child of Stages at index n -
        // 1.
        for (int i = 1; i <= 20; i++) StageButton(stages, i);
        ui.dustParticle = Make("Dust", canvas);

        ui.ultimatePeicePopup = Label("UltimatePiecePopup", canvas, "The ultimate bow needs all six pieces").gameObject;
        ui.bowUpgrade = Make("BowUpgrade", canvas);
        BowUpgrade upgrade = ui.bowUpgrade.AddComponent<BowUpgrade>();
        // Each bow type gets one panel, built by Panel with its Selecter set to that type, and
        // each is returned into BowUpgrade's matching field.
        upgrade.explosionPanel = Panel(upgrade.gameObject, EBOWTYPE.EXPLOSION);
        upgrade.poisonPanel = Panel(upgrade.gameObject, EBOWTYPE.POISON);
        upgrade.multiplePanel = Panel(upgrade.gameObject, EBOWTYPE.MULTIPLE);
        upgrade.lightningPanel = Panel(upgrade.gameObject, EBOWTYPE.LIGHTNING);
        upgrade.freezePanel = Panel(upgrade.gameObject, EBOWTYPE.FREEZE);
        upgrade.strongerPanel = Panel(upgrade.gameObject, EBOWTYPE.STRONGER);

        ui.infinitySelectPopup = Label("InfinitySelectPopup", canvas, "Infinity or genocide?").gameObject;
        ui.latePopup = Label("LatePopup", canvas, "Enjoying it? Rate the game").gameObject;
        // The late popup starts hidden; the other popups stay switched on under the inactive root.
        ui.latePopup.SetActive(false);
        ui.quitPopup = Label("QuitPopup", canvas, "Quit the game?").gameObject;
        ui.touchBlock = Label("TouchBlock", canvas, "(loading, input blocked)").gameObject;
        ui.onlyTouchBlock = Label("OnlyTouchBlock", canvas, "(input blocked)").gameObject;
        ui.restoreObj = Make("Restore", canvas);
        ui.restoreAnim = ui.restoreObj.AddComponent<Animator>();

        GameObject cross = Root("CrossMarketing");
        CrossMarketingManager cm = cross.AddComponent<CrossMarketingManager>();
        cm.crossCanvas = Make("CrossCanvas", cross);
        Label("CrossTitle", cm.crossCanvas, "Try our other game");
        cm.img = Add<RawImage>("CrossImage", cm.crossCanvas);
        cm.buttonX = Label("ButtonX", cm.crossCanvas, "X").gameObject;
        // The cross-promotion's X and Go buttons start hidden.
        cm.buttonX.SetActive(false);
        cm.buttonCheck = Label("ButtonCheck", cm.crossCanvas, "Go").gameObject;
        cm.buttonCheck.SetActive(false);

        // Returns the four roots built here, in creation order; every other object hangs below one
        // of them.
        return new[] { audio, social, canvas, cross };
    }

    /// <summary>Stage n: its number is its sibling order; label, lock and star objects.</summary>
    static void StageButton(GameObject parent, int n)
    {
        // Lays out a five-column grid, 150 apart, starting at (-300, 300), using integer division.
        // Stage 7 gives column 1 and row 1, so (-150, 150); stage 20 lands at (300, -150).
        GameObject go = Make("Stage" + n, parent, -300 + (n - 1) % 5 * 150, 300 - (n - 1) / 5 * 150);
        go.AddComponent<Button>();
        Label("Stage" + n + "Label", go);
        StageSelecter s = go.AddComponent<StageSelecter>();
        // unRockObj and rockObj are private serialized fields, so they go through Set; the star
        // fields are public and assigned directly.
        Set(s, "unRockObj", Label("Stage" + n + "Open", go, "open").gameObject);
        Set(s, "rockObj", Label("Stage" + n + "Locked", go, "locked").gameObject);
        // Each of the three stars has a filled "*" object and an empty "-" one.
        s.star01Top = Label("Stage" + n + "Star1", go, "*").gameObject;
        s.star01Bottom = Label("Stage" + n + "Star1Empty", go, "-").gameObject;
        s.star02Top = Label("Stage" + n + "Star2", go, "*").gameObject;
        s.star02Bottom = Label("Stage" + n + "Star2Empty", go, "-").gameObject;
        s.star03Top = Label("Stage" + n + "Star3", go, "*").gameObject;
        s.star03Bottom = Label("Stage" + n + "Star3Empty", go, "-").gameObject;
    }

    /// <summary>One upgrade panel: a touch surface holding the carousel of its type's bows.</summary>
    static GameObject Panel(GameObject parent, EBOWTYPE type)
    {
        string n = Types[(int)type];
        GameObject panel = Make(n + "Panel", parent);
        // The touch surface is the panel itself; its Selecter sits on a child, with the scroll
        // list beneath that.
        panel.AddComponent<TouchCheck>();
        GameObject selGo = Make(n + "Selecter", panel);
        Selecter sel = selGo.AddComponent<Selecter>();
        sel.bowType = type;
        sel.ListTrans = Add<ScrollList>(n + "List", selGo).transform;
        sel.BuyObj = Label(n + "Buy", selGo, "BUY").gameObject;
        sel.PlayObj = Label(n + "Play", selGo, "PLAY").gameObject;
        sel.LockedObj = Label(n + "Locked", selGo, "LOCKED").gameObject;
        sel.SelectObj = Label(n + "Select", selGo, "SELECT").gameObject;
        sel.NoMoneyObj = Label(n + "NoMoney", selGo, "NO MONEY").gameObject;
        // NoMoney starts hidden, while the other state labels are built switched on.
        sel.NoMoneyObj.SetActive(false);
        sel.HaveNextWeaponObj = Label(n + "HaveBetter", selGo, "YOU HAVE A BETTER BOW").gameObject;
        sel.bowNameText = Label(n + "BowName", selGo);
        sel.bowLevelText = Label(n + "BowLevel", selGo);
        // The panel object is returned, not the Selecter, and BowUpgrade's per-type field receives
        // it.
        return panel;
    }
}
