/*
 * Handles the single player's tap button in a PVE round, with the outcome chosen by state. A tap
 * during steady reports a false start. A tap while the AI is in its tapping state charges an
 * uppercut. Any other tap is a one-off reaction attack timed from the fight start. Each outcome
 * that ends the button's use deactivates it.
 */
using UnityEngine;

public class TapSingle : MonoBehaviour
{
    private float dTapDelay = 0.2f;
    private GameController controller;
    private FightCountdown countdown;
    /// <summary>
    /// Holds the time of the last reaction tap; isTapThisRound is cleared in OnDisable, so each
    /// re-enable allows one more reaction tap.
    /// </summary>
    private float timestamp = -1;
    private bool isTapThisRound = false;
    private int tapCount;

    void Start()
    {
        controller = GameObject.Find ("/Game").GetComponent<GameController> ();
        countdown = controller.GetCountdown ();
    }

    public void DropCounter()
    {
        tapCount = 0;
    }

    public void OnClick()
    {
        if (controller.state == STATE.steady) {
            controller.FalseStartHandling (controller.charSelected);
            gameObject.SetActive (false);
        } else if (controller.ai.state == AI.STATE.tapping) {
            tapCount++;
            if (controller.charSelected == controller.left) {
                controller.ai.charger.Fill (CHARGESIDE.left, tapCount);
            } else if (controller.charSelected == controller.right) {
                controller.ai.charger.Fill (CHARGESIDE.right, tapCount);
            }
            // Reaching tapLimit fires the uppercut with a fire or ice sound by side, then clears
            // the counter and the charger, so the next charge starts from zero.
            if (tapCount >= controller.tapLimit) {
                controller.AttackFrom (controller.charSelected, ATTACKTYPE.fxUppercut);
                if (controller.charSelected == controller.left) {
                    controller.soundController.PlayUFXFire ();
                } else if (controller.charSelected == controller.right) {
                    controller.soundController.PlayUFXIce ();
                }
                tapCount = 0;
                controller.ai.charger.SetEmpty ();
                gameObject.SetActive (false);
            }
        } else {
            if (isTapThisRound) {
                return;
            }
            timestamp = Time.time;
            controller.charSelected.time = timestamp - countdown.GetFightBegan ();
            isTapThisRound = true;
            ATTACKTYPE type = ATTACKTYPE.single;
            // A tap 0.15 s after the fight began gives combo; one at 0.25 s gives single.
            if (controller.charSelected.time <= dTapDelay) {
                type = ATTACKTYPE.combo;
            }
            controller.AttackFrom (controller.charSelected, type);
            gameObject.SetActive (false);
        }
    }

    private void OnDisable()
    {
        isTapThisRound = false;
    }
}
