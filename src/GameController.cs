/*
 * Runs one fighting-game scene through its phases. Start finds scene objects and services.
 * StartPrepairations sets up a PvE match in portrait or a PvP match in landscape, then
 * StartCounting, StartSteady and StartFight move the shared state field forward. AttackFrom,
 * AIAttacking and FalseStartHandling turn taps into a round result through FinishBattlePVE or
 * FinishBattlePVP. Round count, winner, the selected and AI fighters and the game-over flag are
 * shared fields that each step reads and overwrites. Theme switches show one background, one
 * platform set and matching music, and PlayerPrefs keeps game count, top score, best reaction time
 * and the last theme across sessions.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using DG.Tweening;
using UnityStandardAssets.ImageEffects;
using System.Collections.Generic;


/// <summary>
/// The class that provides many functions to control the game, including the start fight sequence.
/// </summary>
public class GameController : MonoBehaviour
{

    /// <summary>
    /// The label under wich the current round number is stored.
    /// </summary>
    const string _ROUNDS_ = "ROUNDS_WON_IN_A_ROW";
    /// <summary>
    /// The label under wich the game count is stored.
    /// </summary>
    const string _gamesCountKey_ = "GAMES_PLAYED";
    /// <summary>
    /// The label under which the last decoration selected is stored
    /// </summary>
    const string _lastSelected_ = "LAST_DECORATION";
    /// <summary>
    /// Day theme bck id.
    /// </summary>
    const string _DAY_ = "DAY";
    /// <summary>
    /// Night theme bck id.
    /// </summary>
    const string _NIGHT_ = "NIGHT";
    /// <summary>
    /// Standart theme bck id.
    /// </summary>
    const string _STANDART_ = "STANDART";
    /// <summary>
    /// Colliseum theme bck id.
    /// </summary>
    const string _COLLISEUM_ = "COLLISEUM";
    /// <summary>
    /// Desert theme bck id.
    /// </summary>
    const string _DESERT_ = "DESERT";
    /// <summary>
    /// Jungle theme bck id.
    /// </summary>
    const string _JUNGLE_ = "JUNGLE";
    /// <summary>
    /// Mountain theme bck id.
    /// </summary>
    const string _MOUNTAIN_ = "MOUNTAIN";
    /// <summary>
    /// Space theme bck id.
    /// </summary>
    const string _SPACE_ = "SPACE";
    /// <summary>
    /// Space2 theme bck id.
    /// </summary>
    const string _SPACE_2_ = "SPACE_2";
    /// <summary>
    /// Australia theme bck id.
    /// </summary>
    const string _AUSTRALIA_ = "AUSTRALIA";

    /// <summary>
    /// The label under wich the number of decorations is stored.
    /// </summary>
    const string _DECORATIONS_SHOWN_ = "DECORATIONS_SHOWN";
    /// <summary>
    /// The label under which the top score in pve mode is stored.
    /// </summary>
    const string _TOPSCORE_ = "TOP_SCORE";
    /// <summary>
    /// The label under which the best reaction time is stored.
    /// </summary>
    const string _BESTHITTIME_ = "BEST_HIT_TIME";

    /// <summary>
    /// Rating labels that AddTextToTime places above a reaction time. Each label pairs with one of
    /// the threshold constants below.
    /// </summary>
    private const string _OK = "O.K.";
    private const string _GOOD = "GOOD";
    private const string _GREAT = "GREAT";
    private const string _INCREDIBLE = "INCREDIBLE";
    private const string _SUPER_FAST = "SUPER FAST";

    /// <summary>
    /// The round limit before the zoom goes back to normal.
    /// </summary>
    int _roundLimitPVE = 100;

    /// <summary>
    /// Upper bounds in seconds, checked from fastest to slowest with less-or-equal in
    /// AddTextToTime. Any time above the good bound gets the O.K. label without being compared to
    /// the ok bound. The super fast value is also reused as the delay in
    /// WaitAndRedrawRoundCounterUI.
    /// </summary>
    private const float _okTime = 1.0f;
    private const float _goodTime = 0.5f;
    private const float _greatTime = 0.3f;
    private const float _incredibleTime = 0.2f;
    private const float _superFastTime = 0.1f;
    /// <summary>
    /// the number of games played
    /// </summary>
    int gamesCount = -1;
    /// <summary>
    /// The best reaction time.
    /// </summary>
    float _bestHitTime = -1.0f;
    /// <summary>
    /// The current round count.
    /// </summary>
    public int roundCount = 1;
    /// <summary>
    /// StartCounting sets this when a PvE round number is a multiple of epicBattleRound.
    /// StartSteady clears it after starting the tension sound, so it lasts for one countdown only.
    /// </summary>
    bool isEpicRound = false;
    /// <summary>
    /// The cached round count value.
    /// </summary>
    public int cachedRoundCount = -1;
    /// <summary>
    /// A flag to allow for extra lifes.
    /// </summary>
    public bool isExtraLife = true;
    /// <summary>
    /// Represents the number of rounds before an epic battle.
    /// </summary>
    int _epicBattleRound = 3;
    /// <summary>
    /// Represents the number of rounds between special decorations.
    /// </summary>
    int _specialRoundStep = 4;
    /// <summary>
    /// The round number on which special rounds start.
    /// </summary>
    int _specialRoundStartsAt = 4;
    /// <summary>
    /// The amount of players allowed to tap.
    /// </summary>
    int _tapLimit = 10;
    /// <summary>
    /// The time limit in which we consider the multiple taps as a combo.
    /// </summary>
    float _doubleTapDelay = 0.2f;
    /// <summary>
    /// Backing field for decoCount: how many rounds the current theme has been shown. It is reset
    /// to 1 whenever a theme is chosen and is persisted under the decorations key.
    /// </summary>
    int _decoCount = 0;
    /// <summary>
    /// How often decorations change.
    /// </summary>
    int decoChangeStepPVE = 5;
    int decoChangeStepPVP = 2;

    SoundController _soundController;


    /// <summary>
    /// Two round displays: a numeric counter used in PvE and a star counter used in PvP.
    /// </summary>
    RoundCounterUI roundCounterUI;
    RoundCounterPVPUI _roundCounterPVPUI;

    /// <summary>
    /// Floating texts that show each side's reaction time after a hit. The finish methods fill them
    /// with the enlarged rich-text form of the result.
    /// </summary>
    FloatingCombatText leftText;
    FloatingCombatText rightText;

    /// <summary>
    /// Each theme has one child under the scene's Background root. HideBackground turns all of them
    /// off, and each Select method then turns one back on.
    /// </summary>
    Transform background;
    Transform nightBCKG;
    Transform dayBCKG;
    Transform startBCKG;
    Transform colliseumBCKG;
    Transform desertBCKG;
    Transform jungleBCKG;
    Transform mountainBCKG;
    Transform spaceBCKG;
    Transform space_2_BCKG;
    Transform australiaBCKG;

    Transform mainGame;
    /// <summary>
    /// The menu root is scaled and moved for each mode. Its local position and scale are captured
    /// once in Start so StartMainMenuPhase can restore them exactly.
    /// </summary>
    Vector3 mainGameLocalPosition;
    Vector3 mainGameLocalScale;

    /// <summary>
    /// Each side platform holds day, night and start variants, which are switched on and off as
    /// left and right pairs.
    /// </summary>
    Transform leftPlatform;
    Transform dayLeft;
    Transform nightLeft;
    Transform startLeft;

    Transform rightPlatform;
    Transform dayRight;
    Transform nightRight;
    Transform startRight;

    /// <summary>
    /// These theme platforms are all looked up under the left platform. Each of these themes
    /// therefore shows one object there, not a left and right pair.
    /// </summary>
    Transform colliseumPlatform;
    Transform desertPlatform;
    Transform junglePlatform;
    Transform mountainPlatform;
    Transform spacePlatform;
    Transform space_2_Platform;
    Transform australiaPlatform;

    Curtain curtain;
    PlatformManager platformManager;
    FightCountdown countdown;
    CameraMove cameraMove;

    /// <summary>
    /// Layout values for the two orientations. PvP uses the landscape set, while PvE and the main
    /// menu use the portrait set. The x offsets are applied negated for the left platform and as is
    /// for the right.
    /// </summary>
    private const float scaleLandscape = 2.2f;
    private const float yPosLandscape = 2.81f;

    private const float scalePortrait = 1.25f;
    private const float yPosPortrait = 0.0f;

    private const float platformScaleLandscape = 0.35f;
    private const float platformScalePortrait = 0.5f;

    private const float xOffsetLandscape = 0.8f;
    private const float xOffsetPortrait = 1.1f;

    private const float yOffsetPortrait = -2.28f;
    private const float yOffsetLandscape = -2.32f;



    /// <summary>
    /// Set outside this class; while true, AddStarToWinner does not advance the round number.
    /// StartMainMenuPhase and PlayAgain clear it.
    /// </summary>
    public bool isGameOver = false;

    /// <summary>
    /// The PvE results panel is also filled with per-fighter texts in PvP. The separate PvP game
    /// over object is only switched on and off.
    /// </summary>
    GameOverPanel gameOverPanel;
    GameObject gameOverUI_PVP;



    /// <summary>
    /// The current state of the game.
    /// </summary>
    [SerializeField]
    STATE _state = STATE.mainMenu;

    CharacterManager _charManager;
    CharSelectionController _charSelectionController;

    /// <summary>
    /// The fighter the human controls in PvE. StartFight and FinishBattlePVE treat the other one of
    /// left and right as the AI side.
    /// </summary>
    public Character charSelected;

    public Character left;
    public Character right;

    /// <summary>
    /// Snapshots of left and right, taken when PvP preparation begins and after the fighters are
    /// reset in StartMainMenuPhase.
    /// </summary>
    Character leftCached;
    Character rightCached;

    Character _winner;


    TapControllerPVP tapController;


    /// <summary>
    /// The AI component and the fighter it drives. aiPlayer is assigned in StartFight and cleared
    /// in StartMainMenuPhase.
    /// </summary>
    AI _ai;
    public Character aiPlayer;

    public TapLeft leftButton;
    public TapRight rightButton;



    public SelectRightButton rightSelectButton;
    public SelectLeftButton leftSelectButton;

    public GameObject singleButton;

    /// <summary>
    /// Serialized, so a starting mode can be set in the Unity inspector. StartPrepairations
    /// overwrites it at the start of each match.
    /// </summary>
    [SerializeField]
    GAME_MODE _gameMode = GAME_MODE.PVP;

    /// <summary>
    /// The PvE flag stays true until the first tap of a match. StartFight keeps the AI idle while
    /// it is set, and AttackFrom clears it and hides the countdown tooltips.
    /// </summary>
    bool _firstPVERound = true;
    public bool firstPVPRound = true;

    /// <summary>
    /// Gets the round limit value of pve mode.
    /// </summary>
    /// <value>The round limit pve.</value>
    public int roundLimitPVE
    {
        get
        {
            return _roundLimitPVE;
        }

    }
    /// <summary>
    /// Gets or sets the top score.
    /// </summary>
    /// <value>The hiscore.</value>
    public int hiscore
    {
        get
        {
            // Returns -1 when no top score is stored yet, so the first PvE game over with any
            // round count of 0 or more records a new top score.
            return PlayerPrefs.GetInt(_TOPSCORE_, -1);
        }
        private set
        {
            PlayerPrefs.SetInt(_TOPSCORE_, value);
        }
    }
    /// <summary>
    /// Gets or sets the best time.
    /// </summary>
    /// <value>The best hit time.</value>
    public float bestHitTime
    {
        get
        {
            // Returns -1 when nothing is stored. FinishBattlePVE treats any negative value as no
            // record yet.
            return PlayerPrefs.GetFloat(_BESTHITTIME_, -1.0f);
        }
        private set
        {
            PlayerPrefs.SetFloat(_BESTHITTIME_, value);
        }
    }

    /// <summary>
    /// Gets the epic battle round value.
    /// </summary>
    /// <value>The epic battle round.</value>
    public int epicBattleRound
    {
        get
        {
            return _epicBattleRound;
        }

    }
    /// <summary>
    /// Gets the special round step value.
    /// </summary>
    /// <value>The special round step.</value>
    public int specialRoundStep
    {
        get
        {
            return _specialRoundStep;
        }

    }
    /// <summary>
    /// Gets the number of the round on which the special rounds start.
    /// </summary>
    /// <value>The special round starts at.</value>
    public int specialRoundStartsAt
    {
        get
        {
            return _specialRoundStartsAt;
        }

    }

    /// <summary>
    /// Gets the limit of users allowed to tap.
    /// </summary>
    /// <value>The tap limit.</value>
    public int tapLimit
    {
        get
        {
            return _tapLimit;
        }

    }
    /// <summary>
    /// Gets the delay in which we can treat multiple taps as a combo.
    /// </summary>
    /// <value>The double tap delay.</value>
    public float doubleTapDelay
    {
        get
        {
            return _doubleTapDelay;
        }

    }

    public int decoCount
    {
        get
        {
            return _decoCount;
        }

        // Written only inside this class. IncreaseDecoCount, SetNextDecoration and ShowSavedBCKG
        // also persist the new value.
        private set
        {
            _decoCount = value;
        }
    }

    /// <summary>
    /// Gets or sets the sound controller.
    /// </summary>
    /// <value>The sound controller.</value>
    public SoundController soundController
    {
        get
        {
            return _soundController;
        }

        private set
        {
            _soundController = value;
        }
    }

    /// <summary>
    /// Gets or sets the round counter in PvP mode.
    /// </summary>
    /// <value>The round counter PVPUI.</value>
    public RoundCounterPVPUI roundCounterPVPUI
    {
        get
        {
            return _roundCounterPVPUI;
        }

        private set
        {
            _roundCounterPVPUI = value;
        }
    }

    /// <summary>
    /// Gets or sets the game state value.
    /// </summary>
    /// <value>The state.</value>
    public STATE state
    {

        get
        {
            return _state;
        }

        private set
        {
            _state = value;

        }

    }

    /// <summary>
    /// Gets or sets the game mode.
    /// </summary>
    /// <value>The game mode.</value>
    public GAME_MODE gameMode
    {
        get
        {
            return _gameMode;
        }

        private set
        {
            _gameMode = value;
        }
    }
    /// <summary>
    /// Gets or sets the flag of the first round of the PvE mode.
    /// </summary>
    /// <value><c>true</c> if first PVE round; otherwise, <c>false</c>.</value>
    public bool firstPVERound
    {
        get
        {
            return _firstPVERound;

        }

        private set
        {
            _firstPVERound = value;
        }
    }
    /// <summary>
    /// Gets or sets the character manager.
    /// </summary>
    /// <value>The char manager.</value>
    public CharacterManager charManager
    {
        get
        {
            return _charManager;
        }

        private set
        {
            _charManager = value;
        }
    }

    /// <summary>
    /// Gets or sets the character selection controller.
    /// </summary>
    /// <value>The char selection controller.</value>
    public CharSelectionController charSelectionController
    {
        get
        {
            return _charSelectionController;
        }

        private set
        {
            _charSelectionController = value;
        }
    }

    /// <summary>
    /// Gets or sets the player who won a round.
    /// </summary>
    /// <value>The winner.</value>
    public Character winner
    {

        get
        {
            return _winner;
        }

        private set
        {
            _winner = value;
        }
    }
    /// <summary>
    /// Gets or sets the artificial intelligence.
    /// </summary>
    /// <value>The ai.</value>
    public AI ai
    {
        get
        {
            return _ai;
        }

        private set
        {
            _ai = value;
        }
    }


    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {

				// The advertising and leaderboard singletons are initialised before any scene
				// lookups or gameplay setup.
				Singleton<Advertisement>.Instance.Init();
				Singleton<Integrator>.Instance.Init();

		// Every lookup here uses a fixed object name or path in the scene. A renamed object makes
		// FindChild or Find return null, and the next member access on it then throws.
		background = GameObject.Find("/Background").transform;
        nightBCKG = background.FindChild("Night");
        dayBCKG = background.FindChild("Day");
        startBCKG = background.FindChild("Ring");
        colliseumBCKG = background.FindChild("Colliseum");

        desertBCKG = background.FindChild("Desert");
        jungleBCKG = background.FindChild("Jungle");
        mountainBCKG = background.FindChild("Mountain");
        spaceBCKG = background.FindChild("Space");
        space_2_BCKG = background.FindChild("Space_2");
        australiaBCKG = background.FindChild("Australia");


        mainGame = transform.FindChild("MainMenu");
        // Captured before StartPrepairations ever rescales the root, so these hold the layout as
        // authored in the scene.
        mainGameLocalPosition = mainGame.localPosition;
        mainGameLocalScale = mainGame.localScale;

        leftPlatform = mainGame.FindChild("LeftPlatform");
        dayLeft = leftPlatform.FindChild("PlatformDay");
        nightLeft = leftPlatform.FindChild("PlatformNight");
        startLeft = leftPlatform.FindChild("PlatformStart");

        rightPlatform = mainGame.FindChild("RightPlatform");
        dayRight = rightPlatform.FindChild("PlatformDay");
        nightRight = rightPlatform.FindChild("PlatformNight");
        startRight = rightPlatform.FindChild("PlatformStart");

        // The theme platforms come from the left platform only, unlike the day, night and start
        // pairs above.
        colliseumPlatform =  leftPlatform.FindChild("PlatformColliseum");

        desertPlatform =  leftPlatform.FindChild("PlatformDesert");
        junglePlatform = leftPlatform.FindChild("PlatformJungle");
        mountainPlatform = leftPlatform.FindChild("PlatformMountain");
        spacePlatform = leftPlatform.FindChild("PlatformSpace");
        space_2_Platform = leftPlatform.FindChild("PlatformSpace_2");
        australiaPlatform = leftPlatform.FindChild("PlatformAustralia");

        leftButton = GameObject.Find("/Canvas").transform.FindChild("LeftTap").GetComponent<TapLeft>();
        rightButton = GameObject.Find("/Canvas").transform.FindChild("RightTap").GetComponent<TapRight>();
        rightSelectButton = GameObject.Find("/Canvas").transform.FindChild("MainMenuUI/SelectRightButton").GetComponent<SelectRightButton>();
        leftSelectButton = GameObject.Find("/Canvas").transform.FindChild("MainMenuUI/SelectLeftButton").GetComponent<SelectLeftButton>();


        // The character manager and the selection controller are initialised before
        // SetFightersAtStart and ShowUnlockButtons are called on them.
        charManager = GetComponent<CharacterManager>();
        charManager.Init();
        charSelectionController = transform.FindChild("MainMenu/CharSelectButtons").GetComponent<CharSelectionController>();
        charSelectionController.Init();

        charManager.SetFightersAtStart();

        charManager.ShowUnlockButtons();

        leftButton.Init();
        rightButton.Init();
        singleButton = GameObject.Find("/Canvas").transform.FindChild("SingleTap").gameObject;


        curtain = GameObject.Find("/Canvas/Curtain").GetComponent<Curtain>();
        platformManager = transform.FindChild("MainMenu").GetComponent<PlatformManager>();
        countdown = GameObject.Find("/Canvas").transform.FindChild("FightCountdown").GetComponent<FightCountdown>();
        cameraMove = Camera.main.GetComponent<CameraMove>();


        soundController = transform.FindChild("Sounds").GetComponent<SoundController>();
        soundController.Init();

        roundCounterUI = GameObject.Find("/Canvas").transform.FindChild("RoundPVECounter").GetComponent<RoundCounterUI>();

        roundCounterPVPUI = GameObject.Find("/Canvas").transform.FindChild("PVP_UI").GetComponent<RoundCounterPVPUI>();
        roundCounterPVPUI.Init();

        leftText = GameObject.Find("/Canvas").transform.FindChild("leftPlayerTime").GetComponent<FloatingCombatText>();
        rightText = GameObject.Find("/Canvas").transform.FindChild("rightPlayerTime").GetComponent<FloatingCombatText>();



        // The tap controller sits on the Canvas root and is initialised here. AddStarToWinner,
        // StartMainMenuPhase and PlayAgain later reset its variables between rounds.
        tapController = GameObject.Find("/Canvas").GetComponent<TapControllerPVP>();
        tapController.Init();

        ai = GetComponent<AI>();

        gameOverPanel = GameObject.Find("/Canvas").transform.FindChild("GameOverUI_PVE").GetComponent<GameOverPanel>();

        gameOverUI_PVP = GameObject.Find("/Canvas").transform.FindChild("GameOverUI_PVP").gameObject;


        // Counts launches. A missing key reads as -1 and starts the count at 0; otherwise the
        // stored value goes up by one. For example, a stored 4 becomes 5 and is written back.
        // StartMainMenuPhase and PlayAgain repeat the same read, increment and write.
        gamesCount = PlayerPrefs.GetInt(_gamesCountKey_, -1);
        if (gamesCount < 0)
        {
            gamesCount = 0;
        }
        else
        {
            gamesCount++;
        }
        PlayerPrefs.SetInt(_gamesCountKey_, gamesCount);
        soundController.PlayMenuTheme();

    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {
        // Polled each frame during PvE preparation. Once both the curtain and the platform
        // animation report complete, StartCounting switches the state to countingDown, so this
        // fires once per preparation. PvP does not wait here because StartPrepairations calls
        // StartCounting itself.
        if (state == STATE.prepairing && gameMode == GAME_MODE.PVE && curtain.isComplete && platformManager.isComplete)
        {
            StartCounting();
        }

    }



    /// <summary>
    /// Increases the games count and stores it in registry.
    /// </summary>
    public void IncreaseGamesCount()
    {
        gamesCount++;
        PlayerPrefs.SetInt(_gamesCountKey_, gamesCount);
    }
    /// <summary>
    /// Adds star to winner.
    /// </summary>
    public void AddStarToWinner()
    {
        // The tap state is cleared on every call, whatever the mode or winner.
        tapController.ResetVariables();
        // Stars are added only in PvP and only when a winner was recorded. A winner that is
        // neither left nor right adds no star but still advances the round.
        if (gameMode == GAME_MODE.PVP && winner != null)
        {
            if (winner == left)
            {
                roundCounterPVPUI.AddStarLeft();
            }
            else if (winner == right)
            {
                roundCounterPVPUI.AddStarRight();
            }
            // While the match is over, the round number and its display stay as they are.
            if (!isGameOver)
            {
                roundCount++;
                RedrawRoundCounterUI();
            }

        }

    }
    /// <summary>
    /// Starts game over in pvp mode.
    /// </summary>
    public void StartGameOverPVP()
    {
        // The camera plays the victory move toward the winning side. With no winner, or a winner
        // that is neither side, the camera is left alone.
        if (winner == left)
        {
            cameraMove.VictoryLeft();
        }
        else if (winner == right)
        {
            cameraMove.VictoryRight();
        }
    }

    /// <summary>
    /// Needs winner to be set, because it is used at once. Besides the jump, it shows the PvP game
    /// over object and the winner text.
    /// </summary>
    public void StartWinnerJumping()
    {
        winner.StartJumping();
        gameOverUI_PVP.SetActive(true);
        roundCounterPVPUI.ShowWinnerText(true);

    }

    /// <summary>
    /// Start a sequence of menu phase switches.
    /// </summary>
    public void StartMainMenuPhase()
    {
        // Resets every piece of match state to menu defaults in turn: layout, music, buttons,
        // flags, counters, panels, fighters, screen orientation and background.
        state = STATE.mainMenu;

        // Undoes the scale and position that StartPrepairations applied for the chosen mode.
        mainGame.localPosition = mainGameLocalPosition;
        mainGame.localScale = mainGameLocalScale;
				Singleton<Advertisement>.Instance.HideAdBanner();

        // Each theme's music is stopped one by one, because a match may have left any of them
        // playing.
        soundController.PlayMenuTheme();
        soundController.StopEpicBattleTension();
        soundController.StopHeartPVE();
        soundController.StopArenaTheme();
        soundController.StopColliseumTheme();
        soundController.StopDayTheme();
        soundController.StopDesertTheme();
        soundController.StopJungleTheme();
        soundController.StopMountainTheme();
        soundController.StopNightTheme();
        soundController.StopSpaceTheme();
        soundController.StopSpace_2_Theme();
        soundController.StopTensionPVP();



        charSelectionController.ShowButtons(true);
        // Restoring isExtraLife here grants one extra-life offer per match in ShowGameOverPVE.
        isExtraLife = true;
        isGameOver = false;
        tapController.ResetVariables();
        cameraMove.SetPVEMode();
        roundCount = 1;
        roundCounterUI.DropDigits();

        // Stars are cleared and the star counter hidden only when the finished match was PvP. The
        // winner text and the PvP game over object are hidden in either mode.
        if (gameMode == GAME_MODE.PVP)
        {
            roundCounterPVPUI.TurnOffLeftStars();
            roundCounterPVPUI.TurnOffRightStars();

            roundCounterPVPUI.ShowUI(false);
        }
        roundCounterPVPUI.ShowWinnerText(false);
        gameOverUI_PVP.SetActive(false);

        gamesCount = PlayerPrefs.GetInt(_gamesCountKey_, -1);
        if (gamesCount < 0)
        {
            gamesCount = 0;
        }
        else
        {
            gamesCount++;
        }
        PlayerPrefs.SetInt(_gamesCountKey_, gamesCount);


        // Cleared so that the next PvE StartFight assigns the AI side afresh from charSelected.
        aiPlayer = null;
        platformManager.RestoreDefault();
        curtain.RestoreDefault();

        ShowUI(true);
        HideBackground();
        ShowGameOverPVE(false);

        charSelected = null;
        // If winner is null, GetOpponent also returns null and there is no opponent to reset.
        Character o = GetOpponent(winner);
        if (o != null)
        {
            o.ResetVariablesToDefault();
            o.ResetAllTriggers();
            o.ResetPosition();
        }
        // The winner's state is reset and the field cleared last, so the next match starts with no
        // recorded result.
        if (winner != null)
        {
            cameraMove.SetPVEMode();
            winner.SetIdle();
            roundCounterPVPUI.ShowWinnerText(false);
            winner.ResetVariablesToDefault();
            winner.ResetAllTriggers();
            winner = null;
        }
        // The platforms go back to the portrait layout shared by the menu and PvE.
        leftPlatform.localPosition = new Vector3(-xOffsetPortrait, yOffsetPortrait, leftPlatform.localPosition.z);
        leftPlatform.localScale = new Vector3(platformScalePortrait, platformScalePortrait, platformScalePortrait);

        rightPlatform.localPosition = new Vector3(xOffsetPortrait, yOffsetPortrait, rightPlatform.localPosition.z);
        rightPlatform.localScale = new Vector3(platformScalePortrait, platformScalePortrait, platformScalePortrait);

        Screen.orientation = ScreenOrientation.Portrait;

        SelectDefaultBCKG();

        leftText.SetIdle();
        rightText.SetIdle();
        // The fighters are reset before the cached copies are taken, so leftCached and rightCached
        // match the fighters standing on the menu.
        charManager.SetFightersAtStart();
        leftCached = left;
        rightCached = right;

        charManager.ShowUnlockButtons();
    }
    /// <summary>
    /// Redraws the round counter user interface.
    /// </summary>
    public void RedrawRoundCounterUI()
    {

        // The numeric counter always receives the number. The PvP star counter is shown only in
        // PvP.
        roundCounterUI.SetRoundNumber(roundCount);
        if (gameMode == GAME_MODE.PVP)
        {
            roundCounterPVPUI.ShowUI(true);
        }

    }
    /// <summary>
    /// Restarts the round in PvP mode and checks the games count.
    /// </summary>
    public void PlayAgain()
    {
        // The round is incremented first, then the PvP branch below resets it to 1, so the
        // increment only lasts in PvE. After a PvE loss, ShowGameOverPVE has already set
        // roundCount to 0, so the new run starts at round 1.
        roundCount++;
        isGameOver = false;
        tapController.ResetVariables();
        RedrawRoundCounterUI();
        roundCounterPVPUI.SetReadyForNewStar();
        // Each replay counts as another game, using the same stored count step as Start.
        gamesCount = PlayerPrefs.GetInt(_gamesCountKey_, -1);
        if (gamesCount < 0)
        {
            gamesCount = 0;
        }
        else
        {
            gamesCount++;
        }
        PlayerPrefs.SetInt(_gamesCountKey_, gamesCount);

        ShowGameOverPVE(false);

        gameOverUI_PVP.SetActive(false);

        // Requires winner to be left or right, since the returned opponent is used without a null
        // check.
        Character o = GetOpponent(winner);
        o.ResetVariablesToDefault();
        o.ResetAllTriggers();

        // Only an opponent other than aiPlayer is moved back to its start position.
        if (o != aiPlayer)
        {
            o.ResetPosition();
        }
        winner.ResetVariablesToDefault();
        winner.ResetAllTriggers();
        // PvE keeps the round number and brings back the single tap button. PvP clears stars and
        // texts and restarts counting from round 1.
        if (gameMode == GAME_MODE.PVE)
        {
            cameraMove.SetPVEMode();
            winner.SetIdle();
            roundCounterPVPUI.ShowWinnerText(false);
            singleButton.SetActive(true);


        }
        else
        {
            cameraMove.SetPVPMode();
            roundCounterPVPUI.TurnOffLeftStars();
            roundCounterPVPUI.TurnOffRightStars();
            roundCounterPVPUI.ShowWinnerText(false);
            roundCount = 1;
            RedrawRoundCounterUI();
            leftText.SetIdle();
            rightText.SetIdle();
        }



        // Both modes start the countdown directly here, without the curtain and platform wait that
        // Update applies in PvE preparation.
        StartCounting();
    }

    /// <summary>
    /// Sets the main menu user interface visibility.
    /// </summary>
    /// <param name="show">If set to <c>true</c> show.</param>
    public void ShowUI(bool show)
    {

        // The logo is hidden whatever the value of show is. Only the children of MainMenuUI follow
        // the flag.
        transform.FindChild("MainMenu/Logo").gameObject.SetActive(false);
        Transform UIPanel = GameObject.Find("/Canvas/MainMenuUI").transform;
        for (int i = 0; i < UIPanel.childCount; i++)
        {
            UIPanel.GetChild(i).gameObject.SetActive(show);
        }
    }

    /// <summary>
    /// Hides the background.
    /// </summary>
    public void HideBackground()
    {
        // Turns off every theme background. Each Select method calls this before enabling one, so
        // that only one background stays visible.
        dayBCKG.gameObject.SetActive(false);
        nightBCKG.gameObject.SetActive(false);
        startBCKG.gameObject.SetActive(false);
        colliseumBCKG.gameObject.SetActive(false);
        desertBCKG.gameObject.SetActive(false);
        jungleBCKG.gameObject.SetActive(false);
        mountainBCKG.gameObject.SetActive(false);
        spaceBCKG.gameObject.SetActive(false);
        space_2_BCKG.gameObject.SetActive(false);
        australiaBCKG.gameObject.SetActive(false);

    }
    /// <summary>
    /// Gets the games count.
    /// </summary>
    /// <returns>The games count.</returns>
    public int GetGamesCount()
    {
        return gamesCount;
    }

    /// <summary>
    /// Starts the fighters' prepairation.
    /// </summary>
    /// <param name="mode">Mode.</param>
    public void StartPrepairations(GAME_MODE mode)
    {

        // The state is set before anything else, so Update begins polling for the end of the
        // curtain and platform animations during PvE preparation.
        state = STATE.prepairing;
        charSelectionController.ShowButtons(false);
        soundController.StopMenuTheme();
        gameMode = mode;
        // Reset to 1 for the new match. In PvP, ShowSavedBCKG then replaces it with the stored
        // count.
        decoCount = 1;



        // The curtain and platforms start animating here. In PvE, Update waits for both to finish
        // before counting starts.
        curtain.Close();
        platformManager.StartLifting();


        if (gameMode == GAME_MODE.PVE)
        {
            charSelectionController.HideAdUnlockButtons();
						Singleton<Advertisement>.Instance.ShowAdBanner();

            firstPVERound = true;
            Screen.orientation = ScreenOrientation.Portrait;

            // Only the world y of the root changes; x and z are kept. StartMainMenuPhase restores
            // the local position captured in Start.
            mainGame.localScale = new Vector3(scalePortrait, scalePortrait, scalePortrait);
            mainGame.position = new Vector3(mainGame.position.x, yPosPortrait, mainGame.position.z);

            leftPlatform.localPosition = new Vector3(-xOffsetPortrait, yOffsetPortrait, leftPlatform.localPosition.z);
            leftPlatform.localScale = new Vector3(platformScalePortrait, platformScalePortrait, platformScalePortrait);

            rightPlatform.localPosition = new Vector3(xOffsetPortrait, yOffsetPortrait, rightPlatform.localPosition.z);
            rightPlatform.localScale = new Vector3(platformScalePortrait, platformScalePortrait, platformScalePortrait);

            SelectDefaultBCKG();
            soundController.PlayArenaTheme();
        }
        else if (gameMode == GAME_MODE.PVP)
        {
            charSelectionController.HideAdUnlockButtons();
            leftCached = left;
            rightCached = right;
            charManager.SetFightersAtStart();
            firstPVPRound = true;

            cameraMove.SetPVPMode();

            roundCounterPVPUI.ShowUI(true);

            roundCounterPVPUI.TurnOffLeftStars();
            roundCounterPVPUI.TurnOffRightStars();
            Screen.orientation = ScreenOrientation.Landscape;

            mainGame.localScale = new Vector3(scaleLandscape, scaleLandscape, scaleLandscape);
            mainGame.position = new Vector3(mainGame.position.x, yPosLandscape, mainGame.position.z);

            leftPlatform.localPosition = new Vector3(-xOffsetLandscape, yOffsetLandscape, leftPlatform.localPosition.z);
            leftPlatform.localScale = new Vector3(platformScaleLandscape, platformScaleLandscape, platformScaleLandscape);

            rightPlatform.localPosition = new Vector3(xOffsetLandscape, yOffsetLandscape, rightPlatform.localPosition.z);
            rightPlatform.localScale = new Vector3(platformScaleLandscape, platformScaleLandscape, platformScaleLandscape);

            // PvP resumes the theme stored from earlier matches, and may advance it. PvE always
            // starts on the default arena.
            ShowSavedBCKG();

            // The PvE digits are dropped now and the counter is redrawn after a short delay by the
            // coroutine, while the countdown starts at once.
            roundCounterUI.DropDigits();
            StartCoroutine("WaitAndRedrawRoundCounterUI");
            StartCounting();

        }
        // The main menu UI is hidden in both modes after the mode-specific setup.
        ShowUI(false);
    }

    /// <summary>
    /// Gets the fight countdown.
    /// </summary>
    /// <returns>The countdown.</returns>
    public FightCountdown GetCountdown()
    {

        return countdown;

    }

    /// <summary>
    /// Starts the steady phase.
    /// </summary>
    public void StartSteady()
    {
        state = STATE.steady;

        if (gameMode == GAME_MODE.PVE)
        {
            // The epic flag set by StartCounting is consumed here, so the tension sound starts
            // once per epic round.
            if (isEpicRound)
            {
                soundController.PlayEpicBattleTension();
                isEpicRound = false;
            }
            // PvE uses one shared tap button, while PvP shows a separate button for each side.
            rightButton.gameObject.SetActive(false);
            leftButton.gameObject.SetActive(false);

            singleButton.SetActive(true);
        }
        else if (gameMode == GAME_MODE.PVP)
        {

            rightButton.gameObject.SetActive(true);
            leftButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Starts the fight phase.
    /// </summary>
    public void StartFight()
    {

        // A round that has already reached game over is not reopened. The PvE setup below still
        // runs.
        if (state != STATE.gameOver)
        {
            state = STATE.fight;
        }

        if (gameMode == GAME_MODE.PVE)
        {
            soundController.StopEpicBattleTension();
            // The AI takes whichever side the player did not select. If charSelected is neither
            // side, aiPlayer keeps its previous value.
            if (charSelected == left)
            {
                aiPlayer = right;
            }
            else if (charSelected == right)
            {
                aiPlayer = left;
            }


            // On the first PvE round the AI does not start its timer, so only the player's tap can
            // resolve the round. Later rounds pass the round number to the AI.
            if (!firstPVERound)
            {
                ai.StartWaiting(roundCount);
            }
            else
            {
                singleButton.SetActive(true);
            }
        }

    }
    /// <summary>
    /// Starts a sequence when some player attacks.
    /// </summary>
    /// <param name="fighter">Who attacks</param>
    /// <param name="attackType">The type of attack: single or combo.</param>
    public void AttackFrom(Character fighter, ATTACKTYPE attackType)
    {
        // The tension sounds stop on any attack call, whatever the state.
        soundController.StopTensionPVP();
        soundController.StopEpicBattleTension();
        if (state == STATE.fight)
        {



            if (firstPVERound && gameMode == GAME_MODE.PVE)
            {
                countdown.HideTooltips();
                firstPVERound = false;
            }



            // Decides who actually strikes. If the opponent's time is negative, the caller
            // attacks. Otherwise, when the caller has a positive time, the lower time attacks. For
            // example, 0.25 against 0.31 lets the caller strike. A tie such as 0.30 against 0.30
            // lets the opponent strike instead, as a combo when it tapped more than once. If the
            // caller's time is not positive and the opponent's is not negative, nobody attacks.
            if (GetOpponent(fighter).time < 0)
            {
                fighter.attackComplete = true;
                fighter.StartAttack(attackType);
            }
            else if (fighter.time > 0)
            {
                if (fighter.time < GetOpponent(fighter).time)
                {
                    fighter.attackComplete = true;
                    fighter.StartAttack(attackType);
                }
                else
                {
                    if (GetOpponent(fighter).tapCount > 1)
                    {
                        GetOpponent(fighter).StartAttack(ATTACKTYPE.combo);
                        GetOpponent(fighter).attackComplete = true;
                    }
                    else
                    {
                        GetOpponent(fighter).StartAttack(ATTACKTYPE.single);
                        GetOpponent(fighter).attackComplete = true;
                    }
                }
            }

            // Once a tap is resolved, the single button and the caller's side button are hidden,
            // so no further tap from that side arrives.
            singleButton.SetActive(false);

            if (fighter == left)
            {
                leftButton.gameObject.SetActive(false);
            }

            else if (fighter == right)
            {
                rightButton.gameObject.SetActive(false);
            }
            // The result texts and winner are worked out by the mode's finish method, which
            // returns early unless the state is still fight.
            if (gameMode == GAME_MODE.PVE)
            {
                FinishBattlePVE();
            }
            else if (gameMode == GAME_MODE.PVP)
            {
                FinishBattlePVP();
            }
        }
        else if (state == STATE.steady)
        {

            // gamesCount is at least 0 once Start has run, so after Start any tap during the
            // steady phase goes through false-start handling.
            if (gamesCount >= 0)
            {
                FalseStartHandling(fighter);
            }


            // In PvP, a tap before the fight signal hands the round to the other side.
            if (gameMode == GAME_MODE.PVP)
            {
                winner = GetOpponent(fighter);
            }


        }
    }

    /// <summary>
    /// Attack started by AI or by 'too late'.
    /// </summary>
    /// <param name="attack">Attack type.</param>
    public void AIAttacking(ATTACKTYPE attack)
    {


        // In the gameOver state, AttackFrom matches neither the fight nor the steady branch, so
        // that call only stops the tension sounds. The rest fills the result panel with the AI's
        // time and a late result for the player.
        if (state == STATE.gameOver)
        {
            string time = string.Empty;
            string tooLate = string.Empty;


            AttackFrom(aiPlayer, ATTACKTYPE.single);

            // Subtracts the fight start from the stored time and formats it to three decimals. For
            // example, a stored 12.400 with a start of 12.150 shows 0.250.
            aiPlayer.time -= countdown.GetFightBegan();
            time = aiPlayer.time.ToString("0.000");
            tooLate = "TOO LATE!";


            gameOverPanel.Init();

            gameOverPanel.SetFighterText(aiPlayer, time);
            gameOverPanel.SetFighterText(GetOpponent(aiPlayer), tooLate);


            gameOverPanel.SetMiddleText("top score test");


        }
        else if (state == STATE.fight)
        {
            // The reaction time is set before AttackFrom, because AttackFrom compares it with the
            // player's. For example, Time.time 15.32 with a fight start of 15.00 gives 0.32.
            aiPlayer.time = Time.time - countdown.GetFightBegan();
            AttackFrom(aiPlayer, attack);

        }

    }


    /// <summary>
    /// Shows the game over panel in PvE mode.
    /// </summary>
    /// <param name="show">If set to <c>true</c> show.</param>
    public void ShowGameOverPVE(bool show)
    {
        if (show)
        {
            if (gameMode == GAME_MODE.PVE)
            {
                // A new top score is stored and submitted to the leaderboard only when it beats
                // the saved one. For example, a saved 7 and a current round of 9 store and submit
                // 9.
                if (hiscore < roundCount)
                {
                    hiscore = roundCount;
                    Singleton<Integrator>.Instance.LeaderboardSubmitHighestRound(roundCount);
				}
                // Adding the char newline to the string puts the top score on a second line.
                gameOverPanel.SetMiddleText("TOP SCORE " + '\n' + hiscore.ToString());
            }


            // Enables the blur image effect on the main camera behind the panel; the hide branch
            // turns it off again.
            Camera.main.GetComponent<BlurOptimized>().enabled = show;
            gameOverPanel.SetRoundNumberText(roundCount);
            singleButton.SetActive(false);
            leftButton.gameObject.SetActive(false);
            rightButton.gameObject.SetActive(false);
            soundController.PlayLose();
						// When an extra life is available, the round number is cached and the
						// extra-life button is offered in place of the normal panel. isExtraLife
						// itself is not cleared in this class.
						if (isExtraLife && Singleton<Advertisement>.Instance.isAdColonyExtraLife)
						{
                cachedRoundCount = roundCount;
                gameOverPanel.ShowExtraLifeButton(true);
            }
            else
            {
                gameOverPanel.Show(true);
            }
            // The round count is zeroed after being cached and shown, so PlayAgain's increment
            // restarts the run at 1.
            roundCount = 0;
        }
        else
        {
            // Hiding only closes the panel and turns the blur off; no scores or sounds are
            // touched.
            gameOverPanel.Show(show);
            Camera.main.GetComponent<BlurOptimized>().enabled = show;
        }
    }
    /// <summary>
    /// Shows the victory sequence in PvE mode.
    /// </summary>
    public void ShowWinPVE()
    {
        // The round count is zeroed and all tap buttons are hidden before the camera switches to
        // its two-fighter framing and plays the winner's victory move.
        roundCount = 0;
        singleButton.SetActive(false);
        leftButton.gameObject.SetActive(false);
        rightButton.gameObject.SetActive(false);
        cameraMove.SetPVPMode();
        if (winner == left)
        {
            cameraMove.VictoryLeft();
        }
        else if (winner == right)
        {
            cameraMove.VictoryRight();
        }
    }
    /// <summary>
    /// Gets the opponent for the fighter needed.
    /// </summary>
    /// <returns>The opponent.</returns>
    /// <param name="fighter">Fighter whose opponent has to be returned.</param>
    public Character GetOpponent(Character fighter)
    {

        // Returns null for null or for any fighter that is neither left nor right. Callers such as
        // StartMainMenuPhase rely on that to skip the reset.
        if (fighter == left)
        {
            return right;
        }
        else if (fighter == right)
        {
            return left;
        }

        return null;

    }

    /// <summary>
    /// Clears all texts representing the time after hit.
    /// </summary>
    public void FloatTextSetIdle()
    {
        leftText.SetIdle();
        rightText.SetIdle();
    }

    /// <summary>
    /// Tells whether the current round should change theme. PvE changes on every multiple of
    /// decoChangeStepPVE starting from it, so with 5 it is rounds 5, 10 and 15, but not round 0.
    /// PvP changes only on rounds 3 and 5.
    /// </summary>
    public bool CheckDecorations()
    {
        if (gameMode == GAME_MODE.PVE)
        {
            if (roundCount >= decoChangeStepPVE && roundCount % decoChangeStepPVE == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            if (roundCount == 3 || roundCount == 5)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Counts one more round on the current theme and persists it straight away, so ShowSavedBCKG
    /// can resume the count later.
    /// </summary>
    public void IncreaseDecoCount()
    {
        decoCount++;
        PlayerPrefs.SetInt(_DECORATIONS_SHOWN_, decoCount);
    }
    /// <summary>
    /// Checks the last decoration set, resets its counter and selects a new decoration.
    /// </summary>
    public void SetNextDecoration()
    {
        // The new theme starts its count at 1, and every theme's music is stopped before the new
        // one starts.
        decoCount = 1;

        soundController.StopNightTheme();
        soundController.StopDayTheme();
        soundController.StopArenaTheme();
        soundController.StopColliseumTheme();

        soundController.StopDesertTheme();
        soundController.StopJungleTheme();
        soundController.StopSpaceTheme();
        soundController.StopMountainTheme();
        soundController.StopSpaceTheme();
        soundController.StopSpace_2_Theme();

        // An empty stored value means no theme has been saved yet. In that case the day theme is
        // shown and nothing is drawn at random.
        string lastSelected = PlayerPrefs.GetString(_lastSelected_, string.Empty);

        List<string> themes = new List<string>();

        themes.Add(_DAY_);
        themes.Add(_NIGHT_);
        themes.Add(_STANDART_);
        themes.Add(_COLLISEUM_);
        themes.Add(_DESERT_);
        themes.Add(_JUNGLE_);
        themes.Add(_MOUNTAIN_);
        themes.Add(_SPACE_);
        themes.Add(_SPACE_2_);
        themes.Add(_AUSTRALIA_);

        string themeToPlay = string.Empty;


        if (lastSelected == string.Empty)
        {
            lastSelected = _DAY_;
            SelectDayBCKG();
            soundController.PlayDayTheme();
        }
        else
        {
            // Removing the stored theme means the draw never repeats it. A stored value that
            // matches no entry removes nothing and leaves all ten themes as candidates.
            themes.Remove(lastSelected);
            // The integer Random.Range excludes its upper bound, so any index from 0 to Count - 1
            // can be drawn. For example, nine candidates give indexes 0 to 8.
            themeToPlay = themes[UnityEngine.Random.Range(0, themes.Count)];
            lastSelected = themeToPlay;

            if (themeToPlay == _DAY_)
            {
                SelectDayBCKG();
                soundController.PlayDayTheme();
            }
            else if (themeToPlay == _NIGHT_)
            {
                SelectNightBCKG();
                soundController.PlayNightTheme();
            }
            else if (themeToPlay == _STANDART_)
            {
                SelectDefaultBCKG();
                soundController.PlayArenaTheme();
            }
            else if (themeToPlay == _COLLISEUM_)
            {
                SelectColliseumBCKG();
                soundController.PlayColliseumTheme();
            }

            else if (themeToPlay == _DESERT_)
            {
                SelectDesertBCKG();
                soundController.PlayDesertTheme();
            }
            else if (themeToPlay == _JUNGLE_)
            {
                SelectJungleBCKG();
                soundController.PlayJungleTheme();
            }
            else if (themeToPlay == _MOUNTAIN_)
            {
                SelectMountainBCKG();
                soundController.PlayMountainTheme();
            }
            else if (themeToPlay == _SPACE_)
            {
                SelectSpaceBCKG();
                soundController.PlaySpaceTheme();
            }
            else if (themeToPlay == _SPACE_2_)
            {
                SelectSpace_2_BCKG();
                soundController.PlaySpace_2_Theme();
            }
            else if (themeToPlay == _AUSTRALIA_)
            {
                // The Australia theme reuses the desert music.
                SelectAustraliaBCKG();
                soundController.PlayDesertTheme();
            }

        }
        // Both the chosen theme and the reset count are persisted, so ShowSavedBCKG resumes from
        // them later.
        PlayerPrefs.SetString(_lastSelected_, lastSelected);
        PlayerPrefs.SetInt(_DECORATIONS_SHOWN_, decoCount);
    }


    /// <summary>
    /// Started by name from StartPrepairations in PvP. It waits the super fast time of 0.1 s before
    /// redrawing and showing the numeric counter that was just dropped.
    /// </summary>
    IEnumerator WaitAndRedrawRoundCounterUI()
    {
        yield return new WaitForSeconds(_superFastTime);
        RedrawRoundCounterUI();
        roundCounterUI.gameObject.SetActive(true);
    }
    /// <summary>
    /// Sets the game in motion starting the countdown sequence.
    /// </summary>
    public void StartCounting()
    {


        // Each entry resets the per-round sent flags on the floating texts before the countdown
        // starts.
        state = STATE.countingDown;
        leftText.leftSent = false;
        rightText.rightSent = false;

        // PvP shows the star counter and readies it for a new star. PvE shows the numeric counter
        // with the current round.
        if (gameMode == GAME_MODE.PVP)
        {
            roundCounterPVPUI.ShowUI(true);
            roundCounterPVPUI.SetReadyForNewStar();
        }
        else
        {
            roundCounterUI.gameObject.SetActive(true);
            roundCounterUI.SetRoundNumber(roundCount);
        }
        // PvE rounds whose number is a multiple of epicBattleRound get the zoomed camera roll and
        // the epic flag. With 3, rounds 3, 6 and 9 are epic.
        if (roundCount % epicBattleRound == 0 && gameMode == GAME_MODE.PVE)
        {

            isEpicRound = true;
            cameraMove.SetRollingZoomed();
        }
        else
        {
            cameraMove.SetRolling();
        }
        countdown.StartCountdown();
    }
    /// <summary>
    /// Handless the false start situatuion.
    /// </summary>
    /// <param name="fighter">Fighter.</param>
    public void FalseStartHandling(Character fighter)
    {
        // The false-start sound plays and the result panel is reinitialised before checking who is
        // penalised.
        soundController.PlayFalseStartSound();

        gameOverPanel.Init();
        // A fighter is penalised only while the opponent's animator is enabled. If the opponent
        // has already had its animator disabled for an earlier false start, this tap adds no
        // second penalty.
        if (GetOpponent(fighter).isAnimEnabled)
        {
            if (fighter == left)
            {
                leftButton.gameObject.SetActive(false);
            }
            else if (fighter == right)
            {
                rightButton.gameObject.SetActive(false);
            }

            fighter.SetAnimatorEnabled(false);

            fighter.falseStart = true;


            gameOverPanel.SetFighterText(fighter, "TOO EARLY!");
        }





        // The game over sequence starts only when both fighters already have attackComplete set.
        // Otherwise the round stays open.
        if (fighter.attackComplete && GetOpponent(fighter).attackComplete)
        {
            if (gameMode == GAME_MODE.PVE)
            {
                ShowGameOverPVE(true);
            }
            else
            {
                StartGameOverPVP();
            }

        }



    }

    /// <summary>
    /// Adds the text to the time.
    /// </summary>
    /// <returns>The text to time.</returns>
    /// <param name="time">The time.</param>
    /// <param name="enlarge">If set to <c>true</c> enlarge.</param>
    public string AddTextToTime(float time, bool enlarge)
    {
        // Formats the time to three decimals and prefixes a rating line. For example, 0.25 fails
        // the 0.1 and 0.2 checks and passes 0.3, giving "GREAT", a newline, then "0.250". A time
        // of exactly 0.2 is rated INCREDIBLE because the bounds are inclusive.
        string combined = time.ToString("0.000");

        if (time <= _superFastTime)
        {
            if (enlarge)
            {
                // The enlarged form wraps the label in a rich-text size 36 tag for the floating
                // texts, while the plain form goes to the results panel.
                combined = "<size=36>" + _SUPER_FAST + "</size>" + '\n' + combined;
            }
            else
            {
                combined = _SUPER_FAST + '\n' + combined;
            }
        }
        else if (time <= _incredibleTime)
        {
            if (enlarge)
            {
                combined = "<size=36>" + _INCREDIBLE + "</size>" + '\n' + combined;
            }
            else
            {
                combined = _INCREDIBLE + '\n' + combined;
            }
        }
        else if (time <= _greatTime)
        {
            if (enlarge)
            {
                combined = "<size=36>" + _GREAT + "</size>" + '\n' + combined;
            }
            else
            {
                combined = _GREAT + '\n' + combined;
            }
        }
        else if (time <= _goodTime)
        {
            if (enlarge)
            {
                combined = "<size=36>" + _GOOD + "</size>" + '\n' + combined;
            }
            else
            {
                combined = _GOOD + '\n' + combined;
            }
        }
        else
        {
            if (enlarge)
            {
                combined = "<size=36>" + _OK + "</size>" + '\n' + combined;
            }
            else
            {
                combined = _OK + '\n' + combined;
            }
        }

        return combined;
    }
    /// <summary>
    /// Stops all tap related operations in the PvP mode.
    /// </summary>
    void FinishBattlePVP()
    {

        // Both side buttons are hidden even when the state check below ends the method early.
        leftButton.gameObject.SetActive(false);
        rightButton.gameObject.SetActive(false);
        if (state != STATE.fight)
        {
            return;
        }

        string leftPlayerText = string.Empty;
        string leftPlayerLargeText = string.Empty;

        string rightPlayerText = string.Empty;
        string rightPlayerLargeText = string.Empty;
        // When both sides attacked, the lower time wins. A tie goes to the right side through the
        // else branch. The loser's text shows TOO LATE with its own time.
        if (left.attackComplete && right.attackComplete)
        {
            if (left.time < right.time)
            {
                leftPlayerText = AddTextToTime(left.time, false);
                leftPlayerLargeText = AddTextToTime(left.time, true);
                winner = left;
                rightPlayerText = "TOO LATE!" + '\n' + right.time.ToString("0.000");
                rightPlayerLargeText = "<size=36>TOO LATE!</size>" + '\n' + right.time.ToString("0.000");
            }
            else
            {
                leftPlayerText = "TOO LATE!" + '\n' + left.time.ToString("0.000");
                leftPlayerLargeText = "<size=36>TOO LATE!</size>" + '\n' + left.time.ToString("0.000");
                rightPlayerText = AddTextToTime(right.time, false);
                rightPlayerLargeText = AddTextToTime(right.time, true);

                winner = right;
            }
        }
        else if (left.attackComplete && !right.attackComplete)
        {
            // The left side alone attacked. The right side is labelled TOO EARLY after a false
            // start, TOO LATE when it has a positive time, or NO TAP otherwise. The TOO EARLY case
            // leaves the enlarged text empty, so the floating text for that side is blank.
            if (right.falseStart)
            {
                rightPlayerText = "TOO EARLY!";
            }
            else if (right.time > 0)
            {
                rightPlayerText = "TOO LATE!" + '\n' + right.time.ToString("0.000");
                rightPlayerLargeText = "<size=36>TOO LATE!</size>" + '\n' + right.time.ToString("0.000");
            }
            else
            {
                rightPlayerText = "NO TAP!";
                rightPlayerLargeText = "<size=36>NO TAP!</size>";
            }

            leftPlayerText = AddTextToTime(left.time, false);
            leftPlayerLargeText = AddTextToTime(left.time, true);
            winner = left;

        }
        else if (!left.attackComplete && right.attackComplete)
        {
            if (left.falseStart)
            {
                leftPlayerText = "TOO EARLY!";
            }
            else if (left.time > 0)
            {
                leftPlayerText = "TOO LATE!" + '\n' + left.time.ToString("0.000");
                leftPlayerLargeText = "<size=36>TOO LATE!</size>" + '\n' + left.time.ToString("0.000");
            }
            else
            {
                leftPlayerText = "NO TAP!";
                leftPlayerLargeText = "<size=36>NO TAP!</size>";
            }

            rightPlayerText = AddTextToTime(right.time, false);
            rightPlayerLargeText = AddTextToTime(right.time, true);
            winner = right;


        }


        // The enlarged texts go to the floating combat texts. If neither side attacked, both stay
        // empty and winner keeps its earlier value.
        rightText.SetText(rightPlayerLargeText);
        rightText.FloatRight();
        leftText.SetText(leftPlayerLargeText);
        leftText.FloatLeft();


        // The plain texts go to the results panel for each fighter.
        gameOverPanel.Init();
        gameOverPanel.SetFighterText(left, leftPlayerText);
        gameOverPanel.SetFighterText(right, rightPlayerText);


        gameOverPanel.SetMiddleText("top score test");
    }

    /// <summary>
    /// Stops all tap related operations in the PvE mode.
    /// </summary>
    void FinishBattlePVE()
    {

        if (state != STATE.fight)
        {
            return;
        }
        // The AI's charger is emptied and its wait stopped before the outcome is read, so it
        // cannot strike after the round is settled.
        ai.charger.SetEmpty();
        string charText = string.Empty;
        string charLargeText = string.Empty;

        string aiText = string.Empty;
        string aiLargeText = string.Empty;

        ai.StopWaiting();

        // The player's fighter and the AI's fighter, whatever the outcome.
        Character playerChar = charSelected;
        Character aiChar = GetOpponent(charSelected);

        if (playerChar.attackComplete && aiChar.attackComplete)
        {

            // A tie goes to the AI through the else branch. Only the winning side gets a rated
            // text; the loser is labelled TOO LATE with its own time.
            if (playerChar.time < aiChar.time)
            {
                winner = playerChar;
                charText = AddTextToTime(playerChar.time, false);
                charLargeText = AddTextToTime(playerChar.time, true);
                aiText = "TOO LATE!" + '\n' + aiChar.time.ToString("0.000");
            }
            else
            {
                winner = aiChar;
                charText = "TOO LATE!" + '\n' + playerChar.time.ToString("0.000");
                aiText = AddTextToTime(aiChar.time, false);
                aiLargeText = AddTextToTime(aiChar.time, true);
            }
            // Floating text appears only for the player's side, and never on the first PvE round.
            if (!firstPVERound)
            {
                if (playerChar == left)
                {
                    leftText.SetText(charLargeText);
                    leftText.FloatLeft();
                }
                else if (playerChar == right)
                {
                    rightText.SetText(charLargeText);
                    rightText.FloatRight();
                }
            }
        }
        else if (playerChar.attackComplete && !aiChar.attackComplete)
        {
            // The player alone attacked. The AI side is labelled TOO EARLY after a false start and
            // NO TAP otherwise.
            winner = playerChar;
            if (aiChar.falseStart)
            {
                aiText = "TOO EARLY!";
            }
            else
            {
                aiText = "NO TAP!";
            }


            charText = AddTextToTime(playerChar.time, false);
            charLargeText = AddTextToTime(playerChar.time, true);
            if (!firstPVERound)
            {
                if (playerChar == left)
                {
                    leftText.SetText(charLargeText);
                    leftText.FloatLeft();
                }
                else if (playerChar == right)
                {
                    rightText.SetText(charLargeText);
                    rightText.FloatRight();
                }
            }

        }
        else if (!playerChar.attackComplete && aiChar.attackComplete)
        {
            winner = aiChar;
            if (playerChar.falseStart)
            {
                charText = "TOO EARLY!";
            }
            else
            {
                charText = "NO TAP!";
            }


            aiText = AddTextToTime(aiChar.time, false);
            aiLargeText = AddTextToTime(aiChar.time, true);
        }

        // The best reaction time is recorded only for a player win after round 1. It is taken when
        // nothing is stored or the new time is lower. For example, a stored 0.28 and a new 0.22
        // store and submit 0.22.
        if (winner == playerChar && roundCount > 1)
        {
            if (bestHitTime < 0 || playerChar.time < bestHitTime)
            {
                bestHitTime = playerChar.time;
								Singleton<Integrator>.Instance.LeaderboardSubmitReactionTime(playerChar.time);
            }
        }





        // The panel is filled for both fighters in every outcome. When neither side attacked, both
        // texts are empty.
        gameOverPanel.Init();
        gameOverPanel.SetFighterText(playerChar, charText);
        gameOverPanel.SetFighterText(aiChar, aiText);


        gameOverPanel.SetMiddleText("top score test");
    }
    /// <summary>
    /// Shows the saved background from previous session.
    /// </summary>
    void ShowSavedBCKG()
    {
        // Resumes the stored theme for PvP. With no stored theme, it starts the day theme with a
        // count of 1.
        string lastSelected = PlayerPrefs.GetString(_lastSelected_, string.Empty);

        if (lastSelected == string.Empty)
        {
            lastSelected = _DAY_;
            decoCount = 1;
            SelectDayBCKG();
            soundController.PlayDayTheme();
        }
        else
        {
            // The stored round count decides whether to stay on the theme or move on. The
            // comparison uses decoChangeStepPVE, so with 5 a stored count of 5 or more advances.
            decoCount = PlayerPrefs.GetInt(_DECORATIONS_SHOWN_, 0);
            if (decoCount >= decoChangeStepPVE){
                decoCount = 1;

                soundController.StopNightTheme();
                soundController.StopDayTheme();
                soundController.StopArenaTheme();
                soundController.StopColliseumTheme();
                soundController.StopDesertTheme();
                soundController.StopJungleTheme();
                soundController.StopMountainTheme();
                soundController.StopSpaceTheme();
                soundController.StopSpace_2_Theme();

                // Advances through a fixed cycle: day, night, colliseum, desert, jungle, mountain,
                // space, space 2, Australia, standard and back to day. A stored name outside this
                // list leaves the theme unchanged, with nothing shown.
                if (lastSelected == _DAY_)
                {
                    lastSelected = _NIGHT_;
                    SelectNightBCKG();
                    soundController.PlayNightTheme();
                }
                else if (lastSelected == _NIGHT_)
                {
                    lastSelected = _COLLISEUM_;
                    SelectColliseumBCKG();
                    soundController.PlayColliseumTheme();
                }
                else if (lastSelected == _COLLISEUM_)
                {
                    lastSelected = _DESERT_;
                    SelectDesertBCKG();

                    soundController.PlayDesertTheme();
                }
                else if (lastSelected == _DESERT_)
                {
                    lastSelected = _JUNGLE_;
                    SelectJungleBCKG();
                    soundController.PlayJungleTheme();
                }
                else if (lastSelected == _JUNGLE_)
                {
                    lastSelected = _MOUNTAIN_;
                    SelectMountainBCKG();
                    soundController.PlayMountainTheme();
                }
                else if (lastSelected == _MOUNTAIN_)
                {
                    lastSelected = _SPACE_;
                    SelectSpaceBCKG();
                    soundController.PlaySpaceTheme();
                }
                else if (lastSelected == _SPACE_)
                {
                    lastSelected = _SPACE_2_;
                    SelectSpace_2_BCKG();
                    soundController.PlaySpace_2_Theme();
                }
                else if (lastSelected == _SPACE_2_)
                {
                    lastSelected = _AUSTRALIA_;
                    SelectAustraliaBCKG();
                    soundController.PlayDesertTheme();
                }
                else if (lastSelected == _AUSTRALIA_)
                {
                    lastSelected = _STANDART_;
                    SelectDefaultBCKG();
                    soundController.PlayArenaTheme();
                }
                else if (lastSelected == _STANDART_)
                {
                    lastSelected = _DAY_;
                    SelectDayBCKG();
                    soundController.PlayDayTheme();
                }

            }
            else
            {

                // Below the limit, the same theme is shown again and its count grows by one. For
                // example, a stored 4 becomes 5 here, so the next call advances.
                if (lastSelected == _STANDART_)
                {
                    SelectDefaultBCKG();
                    soundController.PlayArenaTheme();
                }
                else if (lastSelected == _NIGHT_)
                {
                    SelectNightBCKG();
                    soundController.PlayNightTheme();
                }
                else if (lastSelected == _DAY_)
                {
                    SelectDayBCKG();
                    soundController.PlayDayTheme();
                }

                else if (lastSelected == _COLLISEUM_)
                {
                    SelectColliseumBCKG();
                    soundController.PlayColliseumTheme();
                }
                else if (lastSelected == _DESERT_)
                {
                    SelectDesertBCKG();

                    soundController.PlayDesertTheme();
                }
                else if (lastSelected == _JUNGLE_)
                {
                    SelectJungleBCKG();
                    soundController.PlayJungleTheme();
                }
                else if (lastSelected == _MOUNTAIN_)
                {
                    SelectMountainBCKG();
                    soundController.PlayMountainTheme();
                }
                else if (lastSelected == _SPACE_)
                {
                    SelectSpaceBCKG();
                    soundController.PlaySpaceTheme();
                }
                else if (lastSelected == _SPACE_2_)
                {
                    SelectSpace_2_BCKG();
                    soundController.PlaySpace_2_Theme();
                }
                else if (lastSelected == _AUSTRALIA_)
                {
                    SelectAustraliaBCKG();
                    soundController.PlayDesertTheme();
                }
                decoCount++;
            }
        }

        // The theme and count are persisted on every path, so the next call continues from this
        // state.
        PlayerPrefs.SetString(_lastSelected_, lastSelected);
        PlayerPrefs.SetInt(_DECORATIONS_SHOWN_, decoCount);
    }


    /// <summary>
    /// Turns off every platform variant on both sides. Each Select method calls this before
    /// enabling its own set, so only one set is visible.
    /// </summary>
    void DeactivatePlatforms()
    {
        startLeft.gameObject.SetActive(false);
        startRight.gameObject.SetActive(false);

        nightLeft.gameObject.SetActive(false);
        nightRight.gameObject.SetActive(false);

        dayLeft.gameObject.SetActive(false);
        dayRight.gameObject.SetActive(false);

        colliseumPlatform.gameObject.SetActive(false);

        desertPlatform.gameObject.SetActive(false);
        junglePlatform.gameObject.SetActive(false);
        mountainPlatform.gameObject.SetActive(false);
        spacePlatform.gameObject.SetActive(false);
        space_2_Platform.gameObject.SetActive(false);
        australiaPlatform.gameObject.SetActive(false);

    }


    /// <summary>
    /// Shows the start platforms on both sides and the arena background.
    /// </summary>
    void SelectDefaultBCKG()
    {
        DeactivatePlatforms();

        startLeft.gameObject.SetActive(true);
        startRight.gameObject.SetActive(true);

        HideBackground();

        // The arena has separate portrait and landscape children, picked by the current game mode
        // rather than by the screen orientation.
        if (gameMode == GAME_MODE.PVE)
        {
            startBCKG.FindChild("BkgPortarait").gameObject.SetActive(true);
            startBCKG.FindChild("BkgLandscape").gameObject.SetActive(false);
        }
        else
        {
            startBCKG.FindChild("BkgPortarait").gameObject.SetActive(false);
            startBCKG.FindChild("BkgLandscape").gameObject.SetActive(true);
        }
        startBCKG.gameObject.SetActive(true);

    }

    /// <summary>
    /// Shows the night platforms on both sides and the night background.
    /// </summary>
    void SelectNightBCKG()
    {
        DeactivatePlatforms();

        nightLeft.gameObject.SetActive(true);
        nightRight.gameObject.SetActive(true);

        HideBackground();

        nightBCKG.gameObject.SetActive(true);

    }

    void SelectDayBCKG()
    {
        DeactivatePlatforms();

        dayLeft.gameObject.SetActive(true);
        dayRight.gameObject.SetActive(true);

        HideBackground();

        dayBCKG.gameObject.SetActive(true);
        // The day theme also raises the sun through its Sun component each time it is shown.
        dayBCKG.transform.FindChild("sun").GetComponent<Sun>().Raise();

    }
    /// <summary>
    /// Shows the colliseum background and its single platform. The background is hidden and set
    /// before the platforms, but the result is the same one background and one platform.
    /// </summary>
    void SelectColliseumBCKG()
    {
        HideBackground();
        colliseumBCKG.gameObject.SetActive(true);
        DeactivatePlatforms();
        colliseumPlatform.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the desert background and its single platform on the left side.
    /// </summary>
    void SelectDesertBCKG()
    {
        HideBackground();
        desertBCKG.gameObject.SetActive(true);
        DeactivatePlatforms();
        desertPlatform.gameObject.SetActive(true);
    }
    /// <summary>
    /// Shows the jungle background and its single platform on the left side.
    /// </summary>
    void SelectJungleBCKG()
    {
        HideBackground();
        jungleBCKG.gameObject.SetActive(true);
        DeactivatePlatforms();
        junglePlatform.gameObject.SetActive(true);
    }
    /// <summary>
    /// Shows the mountain background and its single platform on the left side.
    /// </summary>
    void SelectMountainBCKG()
    {
        HideBackground();
        mountainBCKG.gameObject.SetActive(true);
        DeactivatePlatforms();
        mountainPlatform.gameObject.SetActive(true);
    }
    /// <summary>
    /// Shows the space background and its single platform on the left side.
    /// </summary>
    void SelectSpaceBCKG()
    {
        HideBackground();
        spaceBCKG.gameObject.SetActive(true);
        DeactivatePlatforms();
        spacePlatform.gameObject.SetActive(true);
    }
    /// <summary>
    /// Shows the second space background and its single platform on the left side.
    /// </summary>
    void SelectSpace_2_BCKG()
    {
        HideBackground();
        space_2_BCKG.gameObject.SetActive(true);
        DeactivatePlatforms();
        space_2_Platform.gameObject.SetActive(true);
    }
    /// <summary>
    /// Shows the Australia background and its single platform on the left side. The matching music
    /// is chosen by the caller.
    /// </summary>
    void SelectAustraliaBCKG()
    {
        HideBackground();
        australiaBCKG.gameObject.SetActive(true);
        DeactivatePlatforms();
        australiaPlatform.gameObject.SetActive(true);
    }
}
