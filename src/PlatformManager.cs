/*
 * Moves a left and a right platform vertically to a target that depends on the game mode, and
 * reports when both have arrived. StartLifting picks the direction and target from the
 * GameController's game mode. Update then steps both platforms each frame at a fixed speed until
 * both are clamped at the target, which sets isComplete and stops movement. RestoreDefault puts
 * both back at the starting height recorded in Start and clears isComplete; Start must run before
 * the other methods, since it looks up the platforms and the controller.
 */
using UnityEngine;

public class PlatformManager : MonoBehaviour
{
    public bool isComplete
    {
        get
        {
            return _isComplete;
        }
        private set
        {
            _isComplete = value;
        }
    }

    /// <summary>
    /// Target height for the current move, set by StartLifting to yMaxP for PVE or yMaxL for PVP.
    /// </summary>
    float yMax;
    float yMaxP = -1.36f;
    float yMaxL = -2.32f;
    /// <summary>
    /// Speed in local units per second; at 60 frames per second each frame moves about 0.1.
    /// </summary>
    float speed = 6f;

    Transform platformLeft;
    Transform platformRight;

    MOVE move;
    GameController  controller;

    float yInitial;
    bool _isComplete;

    void Start()
    {
        platformLeft = transform.FindChild("LeftPlatform");
        platformRight = transform.FindChild("RightPlatform");
        controller = GameObject.Find("/Game").GetComponent<GameController>();

        // Only the left platform's height is recorded, and RestoreDefault applies it to both
        // platforms.
        yInitial = platformLeft.localPosition.y;
    }

    void Update()
    {
        if (move == MOVE.up)
            UpTick();
        else if (move == MOVE.down)
            DownTick();
    }

    /// <summary>
    /// Starts movement only for PVE or PVP; any other mode leaves move idle. isComplete is reset
    /// by RestoreDefault, not here.
    /// </summary>
    public void StartLifting()
    {
        if (controller.gameMode == GAME_MODE.PVE)
        {
            move = MOVE.up;
            yMax = yMaxP;
        }
        else if (controller.gameMode == GAME_MODE.PVP)
        {
            move = MOVE.down;
            yMax = yMaxL;
        }
    }

    void UpTick()
    {
        // Each platform is stepped and clamped on its own, so a frame that would overshoot lands
        // exactly on yMax instead of passing it.
        platformLeft.localPosition += new Vector3(0, speed*Time.deltaTime, 0);
        if (platformLeft.localPosition.y >= yMax)
            platformLeft.localPosition = new Vector3(platformLeft.localPosition.x, yMax, platformLeft.localPosition.z);

        platformRight.localPosition += new Vector3(0, speed * Time.deltaTime, 0);
        if (platformRight.localPosition.y >= yMax)
            platformRight.localPosition = new Vector3(platformRight.localPosition.x, yMax, platformRight.localPosition.z);

        // Completion needs both platforms at the target; the one that arrives first stays clamped
        // while the other catches up.
        if (platformLeft.localPosition.y >= yMax)
            if (platformRight.localPosition.y >= yMax)
            {
                isComplete = true;
                StopLifting();
            }
    }

    void DownTick()
    {
        // Mirrors UpTick for PVP: the platforms move down and are clamped from below.
        platformLeft.localPosition -= new Vector3(0, speed * Time.deltaTime, 0);
        if (platformLeft.localPosition.y <= yMax)
            platformLeft.localPosition = new Vector3(platformLeft.localPosition.x, yMax, platformLeft.localPosition.z);

        platformRight.localPosition -= new Vector3(0, speed * Time.deltaTime, 0);
        if (platformRight.localPosition.y <= yMax)
            platformRight.localPosition = new Vector3(platformRight.localPosition.x, yMax, platformRight.localPosition.z);

        if (platformLeft.localPosition.y <= yMax)
            if (platformRight.localPosition.y <= yMax)
            {
                isComplete = true;
                StopLifting();
            }
    }

    void StopLifting()
    {
        move = MOVE.idle;
    }

    /// <summary>
    /// Resets the y position and isComplete; it does not touch move.
    /// </summary>
    public void RestoreDefault()
    {
        platformLeft.localPosition = new Vector3(platformLeft.localPosition.x, yInitial, platformLeft.localPosition.z);
        platformRight.localPosition = new Vector3(platformRight.localPosition.x, yInitial, platformRight.localPosition.z);
        isComplete = false;
    }

    enum MOVE
    {
        idle,
        up,
        down,
    }
}
