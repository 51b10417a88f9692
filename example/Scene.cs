/*
 * Builds the whole game scene and its prefabs in code. Each helper makes a named GameObject,
 * optionally under a parent and inactive, and adds the components that the game's managers read.
 * Build makes the UI Root with a Script object holding every manager, then each BuildX method adds
 * one screen's panel and writes its objects into those managers' fields, so managers share panels,
 * buttons and sprite arrays by reference. Objects made with new GameObject instead of Node get no
 * parent; they serve as prefabs and effects held only in manager fields. Hidden parts start either
 * inactive or shrunk to zero scale.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The game's scene and prefabs, built in code as the editor would hold them: every object named,
/// every field wired, before the engine loads it and any Awake runs.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Attaches the object under parent when one is given (null makes a root), then sets the active
    /// flag; an inactive node hides its whole subtree, because GameConsole lists and clicks only
    /// objects active in hierarchy.
    /// </summary>
    static GameObject Node(string name, GameObject parent, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    static Vector3 At(float x, float y) => new Vector3(x, y, 0);

    static Sprite Art(string name) => new Sprite { name = name };

    /// <summary>
    /// Names run from 1 to count, so Arts("tutorial", 3) gives tutorial1, tutorial2 and tutorial3.
    /// </summary>
    static Sprite[] Arts(string name, int count) => Enumerable.Range(1, count).Select(i => Art(name + i)).ToArray();

    static AudioSource Sound(GameObject go, string clip)
    {
        // The clip is an empty AudioClip that carries only a name; callers keep the returned
        // source to play it.
        var source = go.AddComponent<AudioSource>();
        source.clip = new AudioClip { name = clip };
        return source;
    }

    static UI2DSprite Picture(string name, GameObject parent, string sprite, bool active = true)
    {
        var picture = Node(name, parent, active).AddComponent<UI2DSprite>();
        // A null sprite name leaves sprite2D null, which Look prints as "sprite none".
        picture.sprite2D = sprite == null ? null : Art(sprite);
        return picture;
    }

    static UILabel Label(string name, GameObject parent, string text = "")
    {
        var label = Node(name, parent).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    static UIButton Button(string name, GameObject parent, MonoBehaviour target, string method, bool active = true)
    {
        var go = Node(name, parent, active);
        // The collider goes on before the UIButton because UIButton.isEnabled and
        // GameConsole.Click both need an enabled BoxCollider. EventDelegate looks up method by
        // reflection on the target's type when it is built and sizes its parameters from it, so
        // method must name an instance method of target.
        go.AddComponent<BoxCollider>();
        var button = go.AddComponent<UIButton>();
        button.onClick.Add(new EventDelegate(target, method));
        return button;
    }

    /// <summary>A button that shows (state true) or hides its target.</summary>
    static void Toggle(string name, GameObject parent, GameObject target, bool state)
    {
        // Clickable like Button through its BoxCollider, but it has no UIButton or onClick list;
        // the showing or hiding comes from UIButtonActivate's target and state.
        var go = Node(name, parent);
        go.AddComponent<BoxCollider>();
        var activate = go.AddComponent<UIButtonActivate>();
        activate.target = target;
        activate.state = state;
    }

    /// <summary>A tween that waits to be played, or plays at once when the object is made.</summary>
    static T Tween<T>(GameObject go, float duration, bool playing = false, MonoBehaviour target = null, string onFinished = null) where T : UITweener, new()
    {
        var tween = go.AddComponent<T>();
        tween.duration = duration;
        // A disabled tween stays parked until a manager plays it; Effect passes true so its tween
        // is already running.
        tween.enabled = playing;
        // onFinished is wired only when a target is given, and then onFinished must name a method
        // of that target, as in Button.
        if (target != null) tween.onFinished.Add(new EventDelegate(target, onFinished));
        return tween;
    }

    static TweenScale Grow(GameObject go, float duration, Vector3 to, MonoBehaviour target = null, string onFinished = null)
    {
        var tween = Tween<TweenScale>(go, duration, false, target, onFinished);
        tween.from = Vector3.zero;
        tween.to = to;
        // Scale is zeroed here as well as in from, so the object starts invisible even while
        // active, and Look reports it as shrunk to nothing until the tween runs.
        go.transform.localScale = Vector3.zero;
        return tween;
    }

    /// <summary>An effect prefab whose animation, played on creation, ends by calling the script's method.</summary>
    static GameObject Effect<T>(string name, string endMethod) where T : MonoBehaviour, new()
    {
        // Built with new GameObject rather than Node, so it has no parent and sits outside the UI
        // Root tree. The added T component is both the effect's script and the tween's onFinished
        // target, so endMethod is called on it after 0.2 seconds.
        var go = new GameObject(name);
        go.AddComponent<UI2DSprite>().sprite2D = Art(name);
        Tween<TweenScale>(go, 0.2f, true, go.AddComponent<T>(), endMethod);
        return go;
    }

    static GameObject EnemyPrefab(string name, bool swordsman)
    {
        var go = new GameObject(name);
        go.AddComponent<UI2DSprite>().sprite2D = Art(name);
        Tween<TweenPosition>(go, 0.2f);
        Tween<TweenAlpha>(go, 0.2f);
        // Rotation ends at -360 on z, one full turn, over 0.5 seconds against 0.2 for position and
        // alpha.
        Tween<TweenRotation>(go, 0.5f).to = new Vector3(0, 0, -360);
        go.AddComponent<Rigidbody2D>();
        // Only the Swordsman prefab sets this true; Look prints it as swordsman or not.
        go.AddComponent<Enemy>().isSordsman = swordsman;
        return go;
    }

    public static GameObject[] Build()
    {
        // Only this root is returned; every other scene object reaches the engine through its
        // parent chain.
        var root = Node("UI Root", null);
        var script = Node("Script", root);
        script.tag = "Script";
        script.AddComponent<AppManager>();
        var game = script.AddComponent<GameManager>();
        var under = script.AddComponent<UnderUIManager>();
        var top = script.AddComponent<TopUIManager>();
        var tutorial = script.AddComponent<TutorialManager>();
        var enemies = script.AddComponent<EnemyManager>();
        var combo = script.AddComponent<ComboManager>();
        var fever = script.AddComponent<FeverManager>();
        var bring = script.AddComponent<BringManager>();
        var exp = script.AddComponent<ExpainBarManager>();
        var maker = script.AddComponent<PowerCrystalMakeManager>();
        var gift = script.AddComponent<GiftManager>();
        var campaign = script.AddComponent<CampaignManager>();
        var parce = script.AddComponent<ParceManager>();
        // BgmManager.Play loads its clip into the AudioSource on this same object, so that source
        // has to stay on Script.
        script.AddComponent<BgmManager>();
        script.AddComponent<AudioSource>();

        var fade = Node("SceneMoveAnimation", root);
        // One fade, alpha 1 to 0 over a second, shared by three managers; the tween starts
        // disabled, so nothing fades until one of them plays it.
        var fadeTween = Tween<TweenAlpha>(fade, 1f);
        fadeTween.from = 1f;
        fadeTween.to = 0f;
        under.SceneMoveAnimation = fever.SceneMoveAnimation = gift.SceneMoveAnimation = fade;

        // Top bar
        var topBar = Node("TopBar", root);
        top.LabelCrystalCount = Label("LabelCrystalCount", topBar);
        Button("ButtonTutorial", topBar, top, "onClickOpenTutorial");
        // The campaign button starts inactive and its GameObject goes to ParceManager; while
        // inactive the console cannot click it.
        parce._Camp = Button("ButtonOpenCampaign", topBar, top, "onClickOpenCampaign", false).gameObject;
        var settings = Node("PanelSettings", topBar, false);
        // ButtonSettings shows the panel and ButtonSettingsClose, which sits inside it, hides it,
        // so the close button is clickable only while the panel is open.
        Toggle("ButtonSettings", topBar, settings, true);
        // GameConsole.Choose finds this object by the name LanguagePopup; its items list starts
        // empty here.
        var popup = Node("LanguagePopup", settings);
        popup.AddComponent<UIPopupList>();
        popup.AddComponent<LanguageSelection>();
        Toggle("ButtonSettingsClose", settings, settings, false);

        // Bottom menu
        var menu = Node("Menu", root);
        under.ButtonGame = Button("ButtonGame", menu, under, "onClickGame");
        under.ButtonBring = Button("ButtonBring", menu, under, "onClickBring");
        under.ButtonGift = Button("ButtonGift", menu, under, "onClickGift");
        under.ButtonCampain = Button("ButtonCampain", menu, under, "onClickCampain");
        under._parceManager = parce;

        // Each BuildX writes into managers added above, so these calls must follow the Script
        // object's components.
        BuildGame(root, game, under, top, enemies, combo, fever);
        BuildBring(root, under, top, bring, exp, maker);
        BuildGift(root, under, top, gift);
        BuildCampaign(root, under, campaign);

        var tutorialPanel = Node("PanelTutorial", root, false);
        tutorial._tutorialRootPanel = tutorialPanel;
        // The tutorial panel is both inactive and at zero scale; its tween grows it to 0.8.
        tutorial._TweenScale = Grow(tutorialPanel, 0.3f, new Vector3(0.8f, 0.8f, 1f));
        tutorial._tutorialBackgroundSprite = tutorialPanel.AddComponent<UI2DSprite>();
        tutorial._tutorialSprites = Arts("tutorial", 3);
        tutorial.NextButton = Button("TutorialNext", tutorialPanel, tutorial, "onClickNextButton").gameObject;
        Button("TutorialQuit", tutorialPanel, tutorial, "onClickQuitButton");
        return new[] { root };
    }

    static void BuildGame(GameObject root, GameManager game, UnderUIManager under, TopUIManager top, EnemyManager enemies, ComboManager combo, FeverManager fever)
    {
        var panel = Node("PanelGame", root);
        // The chained assignment hands one panel object to three managers.
        under.RootPanelGame = game.PanelGame = enemies._panelGameRoot = panel;
        game._charactersSprite = Picture("Hero", panel, null);
        game.LineSord = Effect<SordAttackManager>("LineSord", "AttackEnd");
        game.LineMagic = Effect<MagicAttackManager>("LineMagic", "AttackEnd");
        var sord = Button("ButtonSord", panel, game, "onClickSordButton");
        var magic = Button("ButtonMagic", panel, game, "onClickMagicButton");
        // Combo and fever each get their own array, but both hold the same two buttons.
        combo._buttons = new[] { sord, magic };
        fever._buttons = new[] { sord, magic };

        // The enemy queue
        var queue = Node("Enemies", panel);
        queue.transform.localPosition = At(0, 250);
        enemies._enemyParent = queue;
        combo._enemyParent = queue.transform;
        // Enemy i below is copied from prefab i, so the starting queue is always Swordsman, Slime,
        // Bat in that order.
        enemies._enemyPrefab = new[] { EnemyPrefab("Swordsman", true), EnemyPrefab("Slime", false), EnemyPrefab("Bat", false) };
        enemies._enemys = new List<GameObject>();
        for (int i = 0; i < 3; i++)
        {
            // AddChild copies the prefab under the queue and wakes it. Worked through: i = 0 gives
            // y 0, depth 2; i = 1 gives y 70, depth 1; i = 2 gives y 140, depth 0, so the first
            // enemy in the list is drawn on top.
            var enemy = NGUITools.AddChild(queue, enemies._enemyPrefab[i]);
            enemy.transform.localPosition = At(0, 70 * i);
            enemy.GetComponent<UI2DSprite>().depth = 2 - i;
            enemies._enemys.Add(enemy);
        }
        enemies._DamageEffectSord = Effect<AttackEffectManager>("DamageEffectSord", "AttackEffectEnd");
        enemies._DamageEffectMagic = Effect<AttackEffectManager>("DamageEffectMagic", "AttackEffectEnd");
        enemies._FailAttackEffect = Effect<AttackEffectManager>("FailAttackEffect", "AttackEffectEnd");
        // Only the sword damage effect sets isSord; the magic and fail effects keep the default.
        enemies._DamageEffectSord.GetComponent<AttackEffectManager>().isSord = true;
        enemies._CrystalFerver = new GameObject("FeverCrystal");
        enemies._CrystalFerver.AddComponent<UI2DSprite>();
        // Index 0 is the fever crystal and 1 the super one, whereas fever._FerverBackgroundSprites
        // lists super first.
        enemies._FerverSprites = new[] { Art("fever_crystal"), Art("super_fever_crystal") };
        enemies._comboManager = combo;
        enemies._topUIManager = top;

        // The Good and Combo popups
        var good = Picture("Good", panel, "good", false).gameObject;
        combo._GoodSpriteGameObject = good;
        // The Good popup chains two callbacks: EndComboAnimation after the 0.3 second grow,
        // EndFadeOutComboAnimation after the 1.5 second fade.
        combo._GoodTweenScale = Grow(good, 0.3f, Vector3.one, combo, "EndComboAnimation");
        combo._GoodTweenAlpha = Tween<TweenAlpha>(good, 1.5f, false, combo, "EndFadeOutComboAnimation");
        var comboPopup = Picture("Combo", panel, "combo", false).gameObject;
        combo._ComboSpriteGameObject = comboPopup;
        // The Combo popup has the same tweens as Good but no finish callbacks.
        combo._ComboTweenScale = Grow(comboPopup, 0.3f, Vector3.one);
        combo._ComboTweenAlpha = Tween<TweenAlpha>(comboPopup, 1.5f);
        // Both fades end at alpha 0; their start value keeps the tween's default.
        combo._GoodTweenAlpha.to = combo._ComboTweenAlpha.to = 0f;
        combo._ComboLabel = Label("LabelCombo", comboPopup);

        // The bad king, who slides in on a miss
        var badKing = Picture("BadKing", panel, "bad_king").gameObject;
        // The king starts off to the left at x -400 and, when played, slides to -200 in 0.5
        // seconds before EndBadKingEffect runs.
        badKing.transform.localPosition = At(-400, 0);
        var badKingEffect = badKing.AddComponent<BadKingEffectManager>();
        var slide = Tween<TweenPosition>(badKing, 0.5f, false, badKingEffect, "EndBadKingEffect");
        slide.from = At(-400, 0);
        slide.to = At(-200, 0);
        badKingEffect._BadKingSource = Sound(badKing, "bad_king");
        enemies._badKingEffectManager = badKingEffect;

        // Fever
        var intro = Node("FeverAnimation", panel, false);
        Grow(intro, 0.5f, Vector3.one);
        Picture("FeverText", intro, "fever_text");
        Picture("FeverBanner", intro, null);
        combo._FeverAnimation = fever._FerverAnimation = intro;
        // Each chained assignment stores one array object in both managers, so a change to an
        // element through one is seen by the other.
        combo._FerverBannerSprites = fever._FerverBannerSprites = Arts("fever_banner_level", 5);
        combo._SuperFerverBannerSprites = fever._SuperFerverBannerSprites = Arts("super_fever_banner_level", 5);
        combo._FerverStartAudioSource = Sound(intro, "fever_start");
        combo._FeverManager = fever;

        var feverPanel = Node("PanelFerver", panel, false);
        fever._PanelFerver = feverPanel;
        fever._FerverBackground = Picture("FeverBackground", feverPanel, null);
        // Index 0 here is the super fever background and 1 the plain one.
        fever._FerverBackgroundSprites = new[] { Art("super_fever_background"), Art("fever_background") };
        fever._FerverTextSprite = Picture("FeverTitle", feverPanel, "fever_title");
        fever._FerverButtonSprites = Arts("fever_button", 3);
        fever._ButtonAttackClips = new[] { new AudioClip { name = "sord_attack" }, new AudioClip { name = "magic_attack" } };
        fever._FerverButtons = new UIButton[3];
        for (int i = 0; i < 3; i++)
        {
            var button = Button("FerverButton" + i, feverPanel, fever, "ClickFerverButton");
            Picture("Highlight", button.gameObject, "fever_button_light");
            // Every fever button's UIPlaySound starts with the sword clip, index 0 of
            // _ButtonAttackClips.
            button.gameObject.AddComponent<UIPlaySound>().audioClip = fever._ButtonAttackClips[0];
            fever._FerverButtons[i] = button;
        }
        fever._TimerLabel = Label("LabelTimer", feverPanel, "10");
        var result = Node("FeverResult", feverPanel, false);
        Label("LabelFeverResult", result);
        Button("FeverResultClose", result, fever, "EndFever");
        Grow(result, 0.3f, Vector3.one);
        fever._ResultDialog = result;
        fever._GameManager = game;
        fever._ComboManager = combo;

        // A single button whose click calls GameManager.ShowAdInter.
        game._ImobileInterButtons = new[] { Button("ButtonImobileInter", panel, game, "ShowAdInter").gameObject };
    }

    static void BuildBring(GameObject root, UnderUIManager under, TopUIManager top, BringManager bring, ExpainBarManager exp, PowerCrystalMakeManager maker)
    {
        var panel = Node("PanelBring", root, false);
        under.RootPanelBring = panel;
        // Local helper for the two characters, both at y -350 and mirrored at x -150 and 150.
        CharaBringManager Hero(string name, float x)
        {
            var go = Node(name, panel);
            go.transform.localPosition = At(x, -350);
            go.AddComponent<UI2DSprite>();
            Tween<TweenPosition>(go, 1f);
            var walk = go.AddComponent<UI2DSpriteAnimation>();
            // Two frames at 2 frames per second; the frame sprites are left null.
            walk.frames = new Sprite[2];
            walk.framesPerSecond = 2;
            var hero = go.AddComponent<CharaBringManager>();
            hero._powerUpSorite = Art(name + "_power_up");
            return hero;
        }
        bring._CharaBringManager_Sord = Hero("CharaSord", -150);
        bring._CharaBringManager_Magic = Hero("CharaMagic", 150);
        // These motion arrays hold two null slots each.
        bring._MoveMotionSord = new Sprite[2];
        bring._MoveMotionGirl = new Sprite[2];
        bring._LevelUpMotionSord = new Sprite[2];
        bring._LevelUpMotionMagic = new Sprite[2];

        var crystals = Node("PowerCrystals", panel);
        bring._PowerCrystalParent = crystals.transform;
        exp._PowerCrystalParent = crystals;
        // The crystal prefab is unparented, like the effects; its collider makes its copies
        // clickable.
        var crystal = new GameObject("PowerCrystal");
        crystal.AddComponent<BoxCollider>();
        crystal.AddComponent<UI2DSprite>();
        Tween<TweenPosition>(crystal, 0.5f);
        // The scale tween runs to zero over 0.5 seconds, shrinking the crystal away.
        Tween<TweenScale>(crystal, 0.5f).to = Vector3.zero;
        Sound(crystal, "crystal");
        crystal.AddComponent<PowerCrystalManager>();
        exp._PowerCrystalPrefab = crystal;
        maker._CrystalSprites = Arts("crystal", 4);

        exp._ExpUi2dSprite = Picture("ExpBar", panel, "exp_bar");
        exp._BringManager = bring;
        var flash = Picture("LevelUpFlash", panel, "flash").gameObject;
        bring._LevelUpFlashAnimation = Tween<TweenAlpha>(flash, 1f);
        bring._LevelUpFlashAnimation.to = 0f;
        bring._LevelUpAudio = Sound(flash, "level_up");

        // Unlike the other popups, this panel starts active and only zero scale hides it;
        // GameConsole.Click does not check scale, so its close button can be clicked whenever the
        // Bring panel is active.
        var bonus = Node("PanelLevelUpBonus", panel);
        Grow(bonus, 0.3f, Vector3.one);
        Label("LabelLevelUpBonus", bonus);
        Button("LevelUpBonusClose", bonus, bring, "ClosePanelLevelUpBonus");
        bring._PanelLevelUpBonus = bonus;
        bring._PowerCrystalMakeManager = maker;
        bring._ExpainBarManager = exp;
        bring._TopUIManager = top;
    }

    static void BuildGift(GameObject root, UnderUIManager under, TopUIManager top, GiftManager gift)
    {
        var panel = Node("PanelGift", root, false);
        under.RootPanelGift = panel;
        // The standby view is the one active child of the gift panel at start.
        var waiting = Node("GiftChallengeStandby", panel);
        gift._GiftCharengeNonStart = waiting;
        Button("GiftStart", waiting, gift, "OnClickGiftStartButton");
        var ask = Node("DialogCharengeGift", panel, false);
        gift._DialogCharengeGift = ask;
        Button("GiftYes", ask, gift, "OnClickDialogCharengeGiftButtonYes");
        Button("GiftNo", ask, gift, "OnClickDialogCharengeGiftButtonNo");

        var challenge = Node("GiftChallenge", panel, false);
        gift._GiftCharengeStart = challenge;
        gift._charaSprite = Picture("GiftHero", challenge, null);
        gift._CharaAttackSprites = new Sprite[3];
        // The boss carries three parked tweens, a 15 degree tilt, a 1.2 scale-up and a rise from y
        // 285 to 300, all over 0.5 seconds.
        var boss = Picture("BossMonster", challenge, "dragon").gameObject;
        boss.transform.localPosition = At(0, 285);
        Tween<TweenRotation>(boss, 0.5f).to = new Vector3(0, 0, 15);
        Tween<TweenScale>(boss, 0.5f).to = new Vector3(1.2f, 1.2f, 1);
        var shake = Tween<TweenPosition>(boss, 0.5f);
        shake.from = At(0, 285);
        shake.to = At(0, 300);
        boss.AddComponent<AudioSource>();
        gift._BossMonster = boss;
        gift._GiftClips = new[] { new AudioClip { name = "gift_attack" }, new AudioClip { name = "dragon_damage" } };
        // The manager keeps the collider rather than the UIButton; disabling it is enough to stop
        // both GameConsole.Click and UIButton.OnClick.
        gift._ButtonAttackStart = Button("BossAttack", challenge, gift, "OnClickBossAttackButton").GetComponent<BoxCollider>();
        gift._CharaGiftAttackEnergy = new GameObject("GiftAttackEnergy");
        gift._CharaGiftAttackEnergy.AddComponent<UI2DSprite>().sprite2D = Art("energy");
        gift._CharaGiftAttackMagicCircle = new GameObject("GiftMagicCircle");
        gift._CharaGiftAttackMagicCircle.AddComponent<UI2DSprite>().sprite2D = Art("magic_circle");

        var treasureParent = Node("TreasureParent", challenge, false);
        gift._TresureParent = treasureParent;
        gift._TresureCloseSprite = Art("treasure_closed");
        gift._TresureOpenSprite = Art("treasure_open");
        gift._Tresure = Picture("Treasure", treasureParent, "treasure_closed");
        // The treasure starts far above the challenge at y 888, under a parent that is still
        // inactive.
        gift._Tresure.transform.localPosition = At(0, 888);
        Sound(gift._Tresure.gameObject, "treasure");
        gift._Shine = Picture("Shine", treasureParent, "shine", false).gameObject;

        // The result panel and both of its dialogs start inactive.
        var results = Node("PanelResultDialog", panel, false);
        gift._PanelResultDialog = results;
        gift._HitDialog = Node("HitDialog", results, false);
        Button("HitSubmit", gift._HitDialog, gift, "OnClickHitSubmitBUtton");
        gift._MissDialog = Node("MissDialog", results, false);
        Button("MissBack", gift._MissDialog, gift, "OnClickMissBackBUtton");
        gift._TopUIManager = top;
    }

    static void BuildCampaign(GameObject root, UnderUIManager under, CampaignManager campaign)
    {
        var panel = Node("PanelCampain", root, false);
        panel.AddComponent<UIScrollView>();
        under.RootPanelCampain = panel;
        campaign._CampaignExplain = Picture("CampaignExplain", panel, null);
        // Range(0, 4) yields 0 to 3, giving campaign_explain_0_left to campaign_explain_3_left,
        // each at the index of the number it carries.
        campaign._CampaignExplainSprites = Enumerable.Range(0, 4).Select(left => Art("campaign_explain_" + left + "_left")).ToArray();
        // Only the submit button is kept by CampaignManager; the others are reached just through
        // their click methods.
        campaign._CampaignSubmitButton = Button("CampaignSubmit", panel, campaign, "Submit");
        Button("CampaignReview", panel, campaign, "onClickReview");
        Button("CampaignTwitter", panel, campaign, "onClickTwitter");
        Button("CampaignLine", panel, campaign, "onClickLine");
        Button("CampaignRecommend", panel, campaign, "onClickRecommend");
        Button("CampaignPazz", panel, campaign, "onClickPazz");
    }
}
