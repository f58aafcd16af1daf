/*
 * Decides which of two local players struck first in a PVP round. Taps come in through
 * RegisterTap, and the first tap opens a 0.2 s window. After the window Update moves to tapsEnded,
 * and on the next frame CalculateTaps picks the attacker and goes idle, ignoring further taps
 * until ResetVariables sets noTaps again.
 */
using UnityEngine;
using UnityEngine.UI;

public class TapControllerPVP : MonoBehaviour
{
    private enum TAPSTATE { noTaps, oneOrMoreTaps, tapsEnded, idle }

    private GameController controller;
    [SerializeField]
    private TAPSTATE tapState;
    private static readonly float doubleTapDelay = 0.2f;
    private float timeTapsBegin = -1;
    private bool isWaiting;
	private bool isFalseStartHandled;

    private TapSingle tapSingle;

    public void Init()
    {
        controller = GameObject.Find ("/Game").GetComponent<GameController>();
        tapSingle = transform.FindChild ("SingleTap").GetComponent<TapSingle> ();
    }


    void Update ()
    {
        if (tapState == TAPSTATE.oneOrMoreTaps) {
            // isWaiting keeps the window open after a tap in the steady state; a later tap during
            // the fight clears it.
            if (Time.time - timeTapsBegin >= doubleTapDelay && !isWaiting) {
                tapState = TAPSTATE.tapsEnded;
            }
        } else if (tapState == TAPSTATE.tapsEnded) {
            CalculateTaps ();
        }
    }


    public void ResetVariables()
    {
        tapState = TAPSTATE.noTaps;
        isWaiting = false;
		isFalseStartHandled = false;
	}
	
    public void RegisterTap(Character character)
    {
        if (tapState == TAPSTATE.tapsEnded || tapState == TAPSTATE.idle) {
            return;
        }
        if (tapState == TAPSTATE.noTaps) {
            tapState = TAPSTATE.oneOrMoreTaps;
            timeTapsBegin = Time.time;
        }
        // Only a character's first tap in the fight sets its reaction time, measured from when the
        // fight began; every tap still raises tapCount.
        if (!character.isTimeSet) {
            if (controller.state == STATE.fight) {
                character.isTimeSet = true;
                isWaiting = false;
                character.time = Time.time - controller.GetCountdown ().GetFightBegan ();
            } else if (controller.state == STATE.steady) {
                isWaiting = true;
                // Only the first false start per reset is reported, even if both players tap
                // early.
                if (!isFalseStartHandled) {
                    controller.FalseStartHandling (character);
                    isFalseStartHandled = true;
                }
            }
        } 
        character.tapCount++;
    }

    private void CalculateTaps()
    {
        tapState = TAPSTATE.idle;
        // With both times positive the lower one wins, and a tie goes to left; otherwise a
        // negative left time hands the attack to right, and a negative right time hands it to
        // left.
        if (controller.left.time > 0 && controller.right.time > 0) {
            if (controller.left.time > controller.right.time) {
                ResolveAttack (controller.right);
            } else {
                ResolveAttack (controller.left);
            }
        } else if (controller.left.time < 0) {
            ResolveAttack (controller.right);
        } else if (controller.right.time < 0) {
            ResolveAttack (controller.left);
        }
    }

    void ResolveAttack(Character character)
    {
        ATTACKTYPE type = ATTACKTYPE.single;
        // doubleTapDelay doubles as the combo threshold: a reaction of 0.15 s gives combo, 0.3 s
        // gives single.
        if (character.time <= doubleTapDelay) {
            type = ATTACKTYPE.combo;
        }
        controller.AttackFrom (character, type);
    }
}
