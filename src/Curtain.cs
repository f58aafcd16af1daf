/*
 * Slides two UI curtain panels, top and bottom, toward zero offset. Close starts the motion, but
 * only in PVE mode, and Update then moves both panels every frame. When all offsets reach zero it
 * sets isComplete, stops the motion and shakes the main camera once. RestoreDefault moves the
 * panels back to their open offsets and clears the flag.
 */
using UnityEngine;

public class Curtain : MonoBehaviour
{
    enum MOVE
    {
        idle,
        closing,
        stabilization
    }

    CameraMove cameraMove;
    RectTransform topCurtain;
    RectTransform botCurtain;
    /// <summary>
    /// Units per second; from the open offset of 529, a panel closes in about 529 / 1600 ≈ 0.33 s.
    /// </summary>
    float moveSpeed = 1600;
    bool _isComplete;            //curtain closing complete
    MOVE move = MOVE.idle;

    GameController controller;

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

	void Start () 
    {
        controller = GameObject.Find("/Game").GetComponent<GameController>();

        topCurtain = transform.FindChild("Top").GetComponent<RectTransform>();
        botCurtain = transform.FindChild("Bottom").GetComponent<RectTransform>();
        cameraMove = Camera.main.GetComponent<CameraMove>();
    }
	
//--------------------------------------
    void Update()
    {
        if (move == MOVE.closing)
        {
            CloseTick();
        }
    }


    /// <summary>
    /// In any mode other than PVE this does nothing, so isComplete stays false.
    /// </summary>
    public void Close()
    {
        if (controller.gameMode == GAME_MODE.PVE)
        {
            move = MOVE.closing;
        }



    }

    public void SetIdle()
    {
        move = MOVE.idle;
    }

    public void SetStable(float camSize)
    {
                move = MOVE.stabilization;
    }

    public void RestoreDefault()
    {
        // Giving both offsets the same value shifts the panel without resizing it: 529 up for the
        // top panel and 529 down for the bottom one is the open position.
        topCurtain.offsetMax = new Vector2(0, 529f);
        topCurtain.offsetMin = new Vector2(0, 529f);

        botCurtain.offsetMax = new Vector2(0, -529f);
        botCurtain.offsetMin = new Vector2(0, -529f);
        isComplete = false;
    }

    void CloseTick()
    {
        topCurtain.offsetMax += new Vector2(0f, -moveSpeed * Time.deltaTime);
        topCurtain.offsetMin += new Vector2(0f, -moveSpeed * Time.deltaTime);

        if (topCurtain.offsetMax.y <= 0f)
        {
            // Clamps overshoot, since one frame's step of about 27 units at 60 fps can carry the
            // offset past zero.
            topCurtain.offsetMax = Vector2.zero;
        }

        if (topCurtain.offsetMin.y <= 0f)
        {
            topCurtain.offsetMin = Vector2.zero;
        }

        botCurtain.offsetMax += new Vector2(0f, moveSpeed * Time.deltaTime);
        botCurtain.offsetMin += new Vector2(0f, moveSpeed * Time.deltaTime);

        if (botCurtain.offsetMax.y >= 0f)
        {
            botCurtain.offsetMax = Vector2.zero;
        }

        if (botCurtain.offsetMin.y >= 0f)
        {
            botCurtain.offsetMin = Vector2.zero;
        }


        // Completion needs all four offsets at zero after clamping, and because SetIdle follows,
        // the shake runs once per close.
        if (topCurtain.offsetMin.y <= 0f && topCurtain.offsetMax.y <= 0f && botCurtain.offsetMax.y >= 0f && botCurtain.offsetMin.y >= 0)
        {

            //lock
            isComplete = true;
            SetIdle();

            //burst shake
            cameraMove.Shake();

        }

    }
}
