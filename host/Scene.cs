/*
 * Builds the game's object tree in code and activates it. Each root is made inactive first, then
 * filled through Add, which walks or creates a slash-separated path and attaches the given
 * component types. Clips gives Animators named triggers with a clip length and timed events that
 * call methods by name. Platform repeats one fighter setup for both sides. Only after every object
 * and component is in place are the roots activated, in Roots order.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// The scene's part: builds the objects the scripts look up, with the components they fetch and
/// the animation clips their animator controllers would hold, then activates the roots in order,
/// as a scene load does.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Each name becomes a child of Game/Sounds with an AudioSource. A name with a slash, such as
    /// "DeathSounds/Death_1", puts the source one level deeper under a plain DeathSounds object,
    /// which ScreenLines does not list, as it looks at direct children only.
    /// </summary>
    static readonly string[] Sounds = { "MainThemeLoop", "Bckg_Day_Noise", "Bckg_Night_Noise", "Bckg_Arena_Noise", "Bckg_Colliseum_Noise", "Bckg_Desert_Noise", "Bckg_Jungle_Noise", "Bckg_Mountain_Noise", "Bckg_Space_Noise", "Bckg_Space_2_Noise", "Countdown_3_2_1", "KO_EveryRound", "KO_10_20_30_40_50", "PunchLeftJab", "Right_punch_jab_uppercut", "FalseStart", "SpecialDeath_Briggs", "SpecialDeath_Browne", "ufx_fire", "ufx_ice", "Fight_v1", "PVE_HeartBeatBeforeFight", "PVE_RandomFightTension", "PVE_YouLose", "EpicBattleTension", "Round_100_win", "Fight_v2", "PVP_Tension", "DeathSounds/Death_1", "DeathSounds/Death_2" };

    /// <summary>
    /// Load refers to these roots by position (0 Game, 1 Background, 2 Main Camera, 3 Canvas),
    /// activates them in this order, and Host.Click searches them in this order.
    /// </summary>
    public static readonly string[] Roots = { "Game", "Background", "Main Camera", "Canvas" };

    public static void Load()
    {
        Screen.orientation = ScreenOrientation.Portrait;
        Screen.SetResolution(1080, 1920, true);
        GameObject[] roots = new GameObject[Roots.Length];
        for (int i = 0; i < roots.Length; i++)
        {
            roots[i] = new GameObject(Roots[i]);
            roots[i].SetActive(false);
        }

        // An empty path adds the components to the root itself and leaves its active flag alone.
        Transform game = Add(roots[0].transform, "", true, typeof(GameController), typeof(CharacterManager), typeof(AI));
        Transform menu = Add(game, "MainMenu", true, typeof(PlatformManager));
        Add(menu, "Logo", true, typeof(LogoImage));
        // The left side gets ten backdrops, the right only three; on both, PlatformStart is the
        // only one shown and the first fighter in the list is the only one active.
        Platform(menu, "LeftPlatform", -1.1f, new[] { "PlatformDay", "PlatformNight", "PlatformStart", "PlatformColliseum", "PlatformDesert", "PlatformJungle", "PlatformMountain", "PlatformSpace", "PlatformSpace_2", "PlatformAustralia" }, "LeftShadow", new[] { "Briggs", "Cannon", "Browne", "01" }, PLACEMENT.left);
        Platform(menu, "RightPlatform", 1.1f, new[] { "PlatformDay", "PlatformNight", "PlatformStart" }, "RightShadow", new[] { "Bron", "02", "03", "04" }, PLACEMENT.right);
        Transform selection = Add(menu, "CharSelectButtons", true, typeof(CharSelectionController));
        // The ad unlock buttons start hidden; with SpriteRenderer and AdUnlockButton they are
        // among the sprite buttons ScreenLines reports under the main menu.
        Add(selection, "AdUnlockLeft", false, typeof(AdUnlockButton), typeof(SpriteRenderer));
        Add(selection, "AdUnlockRight", false, typeof(AdUnlockButton), typeof(SpriteRenderer));
        foreach (string arrow in new[] { "LeftTopButton", "LeftBotButton", "RightTopButton", "RightBotButton" })
            Add(selection, arrow, true, typeof(ArrowButton));
        Transform sounds = Add(game, "Sounds", true, typeof(SoundController));
        foreach (string sound in Sounds)
            Add(sounds, sound, true, typeof(AudioSource));
        Add(game, "Firework", false);

        Transform background = roots[1].transform;
        // Ring is created on the way as an active step; only its last part gets the given flag, so
        // BkgPortarait shows and BkgLandscape does not.
        Add(background, "Ring/BkgPortarait", true);
        Add(background, "Ring/BkgLandscape", false);
        // Day starts hidden while sun, Water and Fin are created active under it, so they show
        // once Day itself is activated.
        Add(background, "Day", false);
        // Add returns the final transform, so the sun's position can be set in the same statement.
        Add(background, "Day/sun", true, typeof(Sun)).localPosition = new Vector3(-3.2f, -1.6f, 0f);
        Add(background, "Day/Water", true, typeof(DayWater));
        Add(background, "Day/Water/Fin", true, typeof(SharkFin));
        Add(background, "Night", false);
        Add(background, "Night/Water", true, typeof(NightWater));
        // Each of the five lightning triggers plays a 0.5 s clip that calls OnAnimationComplete at
        // its end.
        Clips(Add(background, "Night/Lightning", true, typeof(Animator), typeof(LIghtningAnimatorScript)), new[] { "SINGLE_BLUE", "SINGLE_RED", "BRBBR", "RRBBB", "RR2B" }, 0.5f, (0.5f, "OnAnimationComplete"));
        Add(background, "Colliseum", false, typeof(BackgroundScale));
        foreach (string scenery in new[] { "Desert", "Jungle", "Mountain", "Space", "Space_2", "Australia" })
            Add(background, scenery, false);
        // Space was just added hidden by the loop; Stars is active under it and shows with it.
        Add(background, "Space/Stars", true, typeof(ParallaxEffect));

        Transform camera = Add(roots[2].transform, "", true, typeof(Camera), typeof(Animator), typeof(CameraMove), typeof(BlurOptimized));
        // The blur starts off; its enabled flag is its only state.
        camera.GetComponent<BlurOptimized>().enabled = false;
        // Every camera clip ends with one event at its full length: 0.3 s for SHAKE, 1.5 s for the
        // two moves, 1 s for the victory moves.
        Clips(camera, new[] { "SHAKE" }, 0.3f, (0.3f, "ShakeCompleteAnimEvent"));
        Clips(camera, new[] { "MOVE_LEFT", "MOVE_RIGHT" }, 1.5f, (1.5f, "ReadyForNewOpponentAnimEvent"));
        Clips(camera, new[] { "VICTORY_LEFT", "VICTORY_RIGHT" }, 1f, (1f, "VictoryMoveCompleteAnimEvent"));

        Transform canvas = Add(roots[3].transform, "", true, typeof(TapControllerPVP));
        Add(canvas, "LeftTap", false, typeof(TapLeft));
        Add(canvas, "RightTap", false, typeof(TapRight));
        Add(canvas, "SingleTap", false, typeof(TapSingle));
        Add(canvas, "MainMenuUI/SelectLeftButton", true, typeof(SelectLeftButton));
        Add(canvas, "MainMenuUI/SelectRightButton", true, typeof(SelectRightButton));
        Add(canvas, "MainMenuUI/PlayVsButton", true, typeof(PlayVsButton));
        Add(canvas, "MainMenuUI/SettingsButton", true, typeof(OpenSettingsButton));
        Add(canvas, "MainMenuUI/LeaderboardButton", true, typeof(LeaderboardBtn));
        Add(canvas, "MainMenuUI/ShareButton", true, typeof(ShareButton));
        // SettingsUI starts hidden while its panel and buttons below are active, so opening it
        // only needs this one flag.
        Add(canvas, "SettingsUI", false);
        Add(canvas, "SettingsUI/Panel/CloseButton", true, typeof(CloseSettingsButton));
        // Toggle gives each button an Enabled and a Disabled child, both active at first.
        Toggle(Add(canvas, "SettingsUI/Panel/MusicButton", true, typeof(MusicButton)));
        Toggle(Add(canvas, "SettingsUI/Panel/SoundButton", true, typeof(SoundButton)));
        Add(canvas, "Curtain", true, typeof(Curtain));
        // The two curtain halves sit 529 units above and below centre.
        Offset(Add(canvas, "Curtain/Top", true), 529f);
        Offset(Add(canvas, "Curtain/Bottom", true), -529f);
        Transform countdown = Add(canvas, "FightCountdown", true, typeof(Animator), typeof(FightCountdown));
        // COUNTDOWN fires OnCountdownStart as it begins and FightWithRandomDelay at 2 s; the
        // tutorial and tap-rapidly variants fire only FightWithRandomDelay, at 1 s and 1.5 s.
        Clips(countdown, new[] { "COUNTDOWN" }, 2f, (0f, "OnCountdownStart"), (2f, "FightWithRandomDelay"));
        Clips(countdown, new[] { "FIGHT_TUTORIAL" }, 1f, (1f, "FightWithRandomDelay"));
        Clips(countdown, new[] { "TAP_RAPIDLY_ON_FIGHT" }, 1.5f, (1.5f, "FightWithRandomDelay"));
        Add(countdown, "Fight", true);
        Add(countdown, "p1_tapHere", false);
        Add(countdown, "p2_tapHere", false);
        Add(canvas, "RoundPVECounter", true, typeof(RoundCounterUI));
        Add(canvas, "RoundPVECounter/RoundImage", false);
        // Creates RoundNumber/1 to RoundNumber/100, one hidden object per round number; the first
        // call also creates RoundNumber itself as an active step.
        for (int round = 1; round <= 100; round++)
            Add(canvas, "RoundPVECounter/RoundNumber/" + round, false);
        Add(canvas, "PVP_UI", true, typeof(RoundCounterPVPUI));
        foreach (string side in new[] { "Left_UI", "Right_UI" })
        {
            // Each side gets hidden StarsUI with three hidden stars and a hidden NameUI text.
            Add(canvas, "PVP_UI/" + side + "/StarsUI", false);
            for (int star = 1; star <= 3; star++)
                Add(canvas, "PVP_UI/" + side + "/StarsUI/Star" + star, false);
            Add(canvas, "PVP_UI/" + side + "/NameUI", false, typeof(TextMeshProUGUI));
        }
        Add(canvas, "PVP_UI/WinnerText", false, typeof(TextMeshProUGUI));
        Add(canvas, "PVP_UI/WinnerText/Winner_Text_Left", true, typeof(TextMeshProUGUI));
        Add(canvas, "PVP_UI/WinnerText/Winner_Text_Right", true, typeof(TextMeshProUGUI));
        foreach (string time in new[] { "leftPlayerTime", "rightPlayerTime" })
        {
            Add(canvas, time, true, typeof(Animator), typeof(FloatingCombatText));
            Add(canvas, time + "/Text", true, typeof(Text));
        }
        Add(canvas, "GameOverUI_PVE", true, typeof(GameOverPanel));
        Add(canvas, "GameOverUI_PVE/Background", false);
        // The last name creates GameOver and CanvasRoundText as active steps on the way to
        // RoundNumberText.
        foreach (string text in new[] { "TextLeft", "TextRight", "TextMiddle", "GameOver/CanvasRoundText/RoundNumberText" })
            Add(canvas, "GameOverUI_PVE/Background/" + text, true, typeof(TextMeshProUGUI));
        Add(canvas, "GameOverUI_PVE/Background/ReplayButton", true, typeof(ReplayButton));
        Add(canvas, "GameOverUI_PVE/Background/BackButton", true, typeof(BackButton));
        Add(canvas, "GameOverUI_PVE/ExtraLifeButton", false, typeof(ExtraLifeButton));
        Add(canvas, "GameOverUI_PVE/ExtraLifeButton/FillingRingImage", true, typeof(Image));
        Add(canvas, "GameOverUI_PVP", false);
        Add(canvas, "GameOverUI_PVP/ReplayButton", true, typeof(ReplayButton));
        Add(canvas, "GameOverUI_PVP/BackButton", true, typeof(BackButton));
        Add(canvas, "Charge", false, typeof(HitCharger));
        Add(canvas, "Charge/ContainerLeft", true, typeof(Image));
        Add(canvas, "Charge/ContainerLeft/ChargeLeft", true, typeof(Image));
        Add(canvas, "Charge/ContainerRight", true, typeof(Image));
        Add(canvas, "Charge/ContainerRight/ChargeRight", true, typeof(Image));
        Add(canvas, "Decorator", true, typeof(Decorator));
        // The black panel's CLOSE and OPEN clips each last 0.3 s and report their end by event.
        Transform blackPanel = Add(canvas, "Decorator/BlackPanel", false, typeof(Animator), typeof(Image), typeof(BlackPanel));
        Clips(blackPanel, new[] { "CLOSE" }, 0.3f, (0.3f, "OnCloseCompleteAnimEvent"));
        Clips(blackPanel, new[] { "OPEN" }, 0.3f, (0.3f, "OnOpenCompleteAnimEvent"));
        Transform koImage = Add(canvas, "Decorator/KO_Image", false, typeof(Animator), typeof(KOImage));
        Clips(koImage, new[] { "APPEAR" }, 0.8f, (0.8f, "OnAppearCompleteAnimEvent"));
        // The three KO images start hidden under KO_Image.
        foreach (string ko in new[] { "K.O.", "KO_Variant_1", "KO_Variant_2" })
            Add(koImage, ko, false, typeof(Image));
        Add(canvas, "DebugPanel", false, typeof(DebugPanel));
        Add(canvas, "DebugPanel/Text", true, typeof(Text));

        // Activation follows Roots order, so Game comes first and Canvas last.
        foreach (GameObject root in roots)
            root.SetActive(true);
    }

    /// <summary>
    /// Finds or makes the object at a path of names under parent (each missing step made active),
    /// sets the last one's active flag and adds the components.
    /// </summary>
    static Transform Add(Transform parent, string path, bool active, params Type[] components)
    {
        // With an empty path the parent itself is returned.
        Transform found = parent;
        if (path != "")
        {
            foreach (string name in path.Split('/'))
            {
                // Existing steps are reused, so paths sharing a prefix, such as Day and Day/sun,
                // build on the same objects.
                Transform next = found.FindChild(name);
                if (next == null)
                {
                    next = new GameObject(name).transform;
                    next.parent = found;
                }
                found = next;
            }
            // Only the last step gets the flag; steps that already existed keep theirs, so adding
            // "Day/sun" leaves Day hidden.
            found.gameObject.SetActive(active);
        }
        // Components are added on every call, so one path passed twice with types gets them twice.
        foreach (Type component in components)
            found.gameObject.AddComponent(component);
        return found;
    }

    static void Platform(Transform menu, string name, float x, string[] platforms, string shadow, string[] fighters, PLACEMENT placement)
    {
        Transform platform = Add(menu, name, true);
        // Each platform sits at its x, 2.28 units down, at half scale.
        platform.localPosition = new Vector3(x, -2.28f, 0f);
        platform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        foreach (string p in platforms)
            Add(platform, p, p == "PlatformStart");
        Add(platform, shadow, true, typeof(SpriteRenderer));
        foreach (string fighter in fighters)
        {
            // Every fighter gets its side's placement; only fighters[0] starts active.
            Add(platform, shadow + "/" + fighter, fighter == fighters[0], typeof(Character)).GetComponent<Character>().placement = placement;
            Transform spine = Add(platform, shadow + "/" + fighter + "/Spine Animation", true, typeof(Animator), typeof(AnimTriggerController));
            // Both right punches last 0.5 s: the hit and second-hit sound events fire at 0.2 s,
            // AttackComplete at the end.
            Clips(spine, new[] { "right_jab", "right_uppercut" }, 0.5f, (0.2f, "OnOpponentGetPunched"), (0.2f, "PlaySoundSecondHit"), (0.5f, "AttackComplete"));
            // left_jab lands its first hit at 0.15 s, the second at 0.3 s, and completes at 0.6 s.
            Clips(spine, new[] { "left_jab" }, 0.6f, (0.15f, "FirstHitOfComboLandedAnimEvent"), (0.3f, "OnOpponentGetPunched"), (0.3f, "PlaySoundSecondHit"), (0.6f, "AttackComplete"));
            Clips(spine, new[] { "fx_uppercut" }, 0.7f, (0.35f, "OnOpponentGetPunched"), (0.7f, "AttackComplete"));
            Clips(spine, new[] { "get punched" }, 0.2f, (0.2f, "OnStartFalling"));
            // Falling hides the shadow as it starts and ends with OnFallComplete at 0.6 s; "dovn"
            // and MAIN_MENU_DOWN show it again as they start.
            Clips(spine, new[] { "falling" }, 0.6f, (0f, "HideShadowAnimEvent"), (0.6f, "OnFallComplete"));
            Clips(spine, new[] { "dovn" }, 0.5f, (0f, "ShowShadowAnimEvent"), (0.5f, "OnStartPositionReach"));
            Clips(spine, new[] { "MAIN_MENU_DOWN" }, 0.5f, (0f, "MainMenuDownBegin"), (0f, "ShowShadowAnimEvent"), (0.5f, "MainMenuDownComplete"));
        }
    }

    static void Toggle(Transform button)
    {
        Add(button, "Enabled", true);
        Add(button, "Disabled", true);
    }

    /// <summary>
    /// Setting offsetMin and offsetMax to the same (0, y) moves the piece by y without stretching
    /// it.
    /// </summary>
    static void Offset(Transform curtain, float y)
    {
        ((RectTransform)curtain).offsetMin = new Vector2(0f, y);
        ((RectTransform)curtain).offsetMax = new Vector2(0f, y);
    }

    /// <summary>
    /// Every trigger in the list gets the same length and events; events are (seconds into the
    /// clip, method name).
    /// </summary>
    static void Clips(Transform owner, string[] triggers, float length, params (float time, string method)[] events)
    {
        foreach (string trigger in triggers)
            owner.GetComponent<Animator>().AddClip(trigger, length, events);
    }
}
