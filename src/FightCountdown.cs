/*
 * Runs the pre-fight sequence. StartCountdown picks an animator intro (special rapid-tap round,
 * PVE tutorial or normal countdown), starts the tension sound and, on the first PVP round, places
 * the two tap hints for the screen aspect. FightWithRandomDelay then enters preFight with a random
 * wait. Update plays the fight sound, fires the FIGHT trigger when the wait ends, and on the next
 * frame calls the controller's StartFight once. GetFightBegan returns the time the fight began, or
 * -1 before any fight.
 */
using UnityEngine;

public class FightCountdown : MonoBehaviour 
{
    enum STATE
    {
        idle,
        showing,
        delay,
        preFight,
        fightBegan
    }

    enum CAM_SIZE
    {
        sizeIncrease,
        sizeDecrease,
        idle
    }

    float randomDelayBeforeFight;
    float timeSingleSprite = 0.5f;
    float interSpriteDelay = 0.25f;
    float minTime = 0.5f;
    float maxTime = 2f;
    /// <summary>
    /// Seconds; epic rounds wait between 3 and 5.2 s instead of 0.5 to 2 s.
    /// </summary>
    float minEpicTime = 3f;
    float maxEpicTime = 5.2f;
    float minSpecialTime = 5f;
    float maxSpecialTime = 10f;

    float soundAlacrityPVP;
    /// <summary>
    /// Seconds the PVE fight sound plays ahead of the FIGHT trigger; the PVP lead is never assigned
    /// in this class, so it stays zero.
    /// </summary>
    float soundAlacrityPVE = 0.25f;

    Animator animator;
    GameObject spriteFight;
    [SerializeField]
    STATE state = STATE.idle;

    System.Collections.Generic.List<GameObject> sequence = new System.Collections.Generic.List<GameObject>();

    float timestamp = -1f;
    float fightBegan = -1f;
    CameraMove cameraMove;
    GameController controller;

    bool isSoundFightPlayed;

    RectTransform p1_tapHere;
    RectTransform p2_tapHere;

    HitCharger charger;

    /// <summary>
    /// Tap-hint offsets per screen aspect; the p2 hint uses the same values with x mirrored.
    /// </summary>
    Vector2 xOffset_5x4 = new Vector2(-127f, -12);
    Vector2 xOffset_4x3 = new Vector2(-104, 0);
    Vector2 xOffset_16x10 = new Vector2(-69f, -14);
    Vector2 xOffset_16x9 = new Vector2(0, 0);

	void Start () 
    {
        animator = GetComponent<Animator>();
        spriteFight = transform.FindChild("Fight").gameObject;
        controller = GameObject.Find("/Game").GetComponent<GameController>();
        cameraMove = Camera.main.GetComponent<CameraMove>();

        p1_tapHere = transform.FindChild("p1_tapHere").GetComponent<RectTransform>();
        p2_tapHere = transform.FindChild("p2_tapHere").GetComponent<RectTransform>();

        charger = GameObject.Find("/Canvas").transform.FindChild("Charge").GetComponent<HitCharger>();
    }
	
	void Update () 
    {
        if (state == STATE.preFight)
        {
            if (controller.gameMode == GAME_MODE.PVE)
            {
                // With a 1.4 s wait, the PVE fight sound plays at 1.15 s and the FIGHT trigger
                // fires at 1.4 s; the flag limits the sound to one play.
                if (Time.time - timestamp >= randomDelayBeforeFight - soundAlacrityPVE && isSoundFightPlayed == false)
                {
                    controller.soundController.PlayFightPVE();
                    isSoundFightPlayed = true;
                }
            }
            else if (controller.gameMode == GAME_MODE.PVP)
            {
                if (Time.time - timestamp >= randomDelayBeforeFight - soundAlacrityPVP && isSoundFightPlayed == false)
                {
                    controller.soundController.PlayFightPVP();
                    isSoundFightPlayed = true;
                }
            }

            // timestamp and randomDelayBeforeFight are set together by FightWithRandomDelay, which
            // must run before this state is reached.
            if (Time.time - timestamp >= randomDelayBeforeFight)
            {
                state = STATE.fightBegan;
                fightBegan = Time.time;

                animator.SetTrigger("FIGHT");

            }
        }
        else if (state == STATE.fightBegan)
        {
            // This runs one frame after the FIGHT trigger and then switches to idle, so StartFight
            // is called once per countdown.
            controller.StartFight();   
            state = STATE.idle;
        }
    }

    public void HideTooltips()
    {
        animator.SetTrigger("IDLE");
        spriteFight.SetActive(false);
    }



    public void StartCountdown()
    {
        state = STATE.showing;


        // A PVE round is special when roundCount is a multiple of specialRoundStep and at least
        // specialRoundStartsAt: with a step of 5 and a start of 10, rounds 10, 15 and 20 qualify
        // but 5 does not. Special rounds take precedence over the PVE tutorial.
        if (controller.roundCount % controller.specialRoundStep == 0 && controller.roundCount >= controller.specialRoundStartsAt && controller.gameMode == GAME_MODE.PVE)
        {

            animator.SetTrigger("TAP_RAPIDLY_ON_FIGHT");
            charger.gameObject.SetActive(true);
            charger.Init();
            charger.ShowBars();

        }
        else if (controller.firstPVERound == true && controller.gameMode == GAME_MODE.PVE)
        {
            animator.SetTrigger("FIGHT_TUTORIAL");
        }
        else
        {


            animator.SetTrigger("COUNTDOWN");
        }

        // Reset here so the fight sound can play again in the next preFight phase.
        isSoundFightPlayed = false;

        if (controller.gameMode == GAME_MODE.PVE)
        {
            controller.soundController.PlayHeartPVE();
        }
        else
        {
            controller.soundController.PlayTensionPVP();
        }

        if (controller.gameMode == GAME_MODE.PVP && controller.firstPVPRound == true)
        {

            //16:9
            float aspect = (float)Screen.height / Screen.width;
            // Aspect is height over width, so a 1080 by 1920 screen gives 1.78 and matches 16:9
            // within the 0.01 tolerance; an aspect matching none of the four leaves the offset at
            // zero.
            Vector2 tapHereOffset = Vector2.zero; 

            if (Mathf.Abs(aspect - 16f / 9f) <= 0.01f)
            {
                tapHereOffset = xOffset_16x9;
            }
                //16:10
            else if (Mathf.Abs(aspect - 1.6f) <= 0.01f)
            {
                tapHereOffset = xOffset_16x10;
            }
                //4:3
            else if (Mathf.Abs(aspect - 4f / 3f) <= 0.01f)
            {
                tapHereOffset = xOffset_4x3;
            }
                //5:4
            else if (Mathf.Abs(aspect - 1.25f) <= 0.01f)
            {
                tapHereOffset = xOffset_5x4;
            }

            p1_tapHere.offsetMin = tapHereOffset;
            p1_tapHere.offsetMax = tapHereOffset;

            // The p2 hint gets the mirrored x offset, so with the 4:3 offset of -104 it sits at
            // +104.
            p2_tapHere.offsetMax = new Vector2(-tapHereOffset.x, tapHereOffset.y);
            p2_tapHere.offsetMin = new Vector2(-tapHereOffset.x, tapHereOffset.y); 

            p1_tapHere.gameObject.SetActive(true);
            p2_tapHere.gameObject.SetActive(true);


            // Clearing the flag limits hint placement to the first PVP countdown.
            controller.firstPVPRound = false;
        }            
    }

    public float GetFightBegan()
    {
        return fightBegan;
    }

    /// <summary>
    /// Hides both tap hints and enters preFight. Outside the first PVE round it draws a 0.5 to 2 s
    /// wait and calls StartSteady. In PVE the wait is then drawn again, from the epic range when
    /// roundCount is a multiple of epicBattleRound, so the first PVE round gets its wait only from
    /// that second block.
    /// </summary>
    void FightWithRandomDelay()                                                     //start fight with random delay
    {
        state = STATE.preFight;

        p1_tapHere.gameObject.SetActive(false);
        p2_tapHere.gameObject.SetActive(false);

        if (controller.firstPVERound == false || controller.gameMode == GAME_MODE.PVP)
        {
            randomDelayBeforeFight = Random.Range(minTime, maxTime);
            controller.StartSteady();
        }            

        if (controller.gameMode == GAME_MODE.PVE)
        {
            
            if (controller.roundCount % controller.epicBattleRound == 0)
            {
                randomDelayBeforeFight = Random.Range(minEpicTime, maxEpicTime);
            }
            else
            {
                randomDelayBeforeFight = Random.Range(minTime, maxTime);
            }            
        }
       
        // Update measures the wait from this stamp.
        timestamp = Time.time;
    }

    void OnCountdownStart()
    {
        controller.soundController.PlayCountdown();
    }
}
