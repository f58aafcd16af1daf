/*
 * Wraps one selectable fighter. Init finds the GameController and the AnimTriggerController on the
 * child "Spine Animation", and most methods then pass animation requests to that controller. It
 * also holds per-round input state (timing, tap count and attack flags), which
 * ResetVariablesToDefault clears. Its unlock state comes from the controller's CharacterManager,
 * looked up by GameObject name.
 */
using UnityEngine;

public class Character : MonoBehaviour 
{
    public PLACEMENT placement;            //left/right
    AnimTriggerController _animTriggerContoller;
    public float time = -1f;           //period of t to touch screen
    public bool isTimeSet;             //set to false after each hit/fail
    public bool falseStart;
    public bool attackBegin;
    public bool attackComplete;
    public string charName = string.Empty;
    public int tapCount;

    Vector3 parentLocalPosition;
    GameObject parentObject;

    GameController controller;



    /// <summary>
    /// Reads the animator on the trigger controller, so Init must have run first.
    /// </summary>
    public bool isAnimEnabled
    {
        get
        {
            return animTriggerContoller.animator.enabled;
        }
    }

    public AnimTriggerController animTriggerContoller
    {
        get
        {
            return _animTriggerContoller;
        }
        private set
        {
            _animTriggerContoller = value;
        }
    }

    /// <summary>
    /// Looked up on every read from the saved unlock list using this GameObject's name, so renaming
    /// the object changes the result.
    /// </summary>
    public bool unlocked
    {
        get
        {
            return controller.charManager.GetUnlocked(gameObject.name);
        }
    }

    /// <summary>
    /// Must run before any member that touches the trigger controller, since those members
    /// dereference it; CharacterManager.Init calls it for every character in both rosters.
    /// </summary>
    public void Init()
    {
        controller = GameObject.Find("/Game").GetComponent<GameController>();

        animTriggerContoller = transform.FindChild("Spine Animation").GetComponent<AnimTriggerController>();
        animTriggerContoller.Init();
        

        parentObject = transform.parent.gameObject;
        parentLocalPosition = parentObject.transform.localPosition;

    }

    public void SetPositionToStart()
    {
        animTriggerContoller.SetIdle();
    }

    public void ResetVariablesToDefault()
    {
        //reset value
        time = -1f;
        attackBegin = false;
        attackComplete = false;
        falseStart = false;
        isTimeSet = false;
        tapCount = 0;
    }

    public void ResetPosition()
    {
        animTriggerContoller.ResetPosition();

        

    }

    public void ResetAllTriggers()
    {
        animTriggerContoller.ResetAllTriggers();
    }

    public void SetIdle()
    {
        animTriggerContoller.SetIdle();
    }

    public void SetAnimatorEnabled(bool s)
    {
        animTriggerContoller.animator.enabled = s;
    }

    public void StartAttack(ATTACKTYPE attackType)
    {
        animTriggerContoller.Attack(attackType);
    }

    public void StartJumping()
    {
        animTriggerContoller.StartJumping();
    }

    /// <summary>
    /// Hides only the button on this character's side before starting the descent animation; a
    /// placement that is neither left nor right hides no button.
    /// </summary>
    public void StartMainMenuDown()
    {
        if (placement == PLACEMENT.left)
        {
            controller.leftButton.gameObject.SetActive(false);
        }
        else if (placement == PLACEMENT.right)
        {
            controller.rightButton.gameObject.SetActive(false);
        }

        animTriggerContoller.StartMainMenuDown();
    }
}
