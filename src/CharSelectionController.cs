/*
 * Routes taps on the character selection screen to the character manager. Arrow taps cycle the
 * left or right fighter, and ad unlock taps unlock the fighter currently shown on that side. A
 * single flag lets only one click be handled at a time, and it stays set until ClickEnded is
 * called. Init must run before any click, because it looks up the controllers and the two ad
 * unlock buttons and initializes them.
 */
using UnityEngine;

public class CharSelectionController : MonoBehaviour
{
	private CharacterManager charManager;
	
	private GameController controller;

	private GameObject[] buttons; 

	private ARROW recentClick = ARROW.undefined;

	[SerializeField]
	private bool isClickInProgress;

	private GameObject _leftAdUnlock;
	private GameObject _rightAdUnlock;

	public GameObject leftAdUnlock
	{
		get
		{
			return _leftAdUnlock;
		}
		private set
		{
			_leftAdUnlock = value;
		}
	}

	public GameObject rightAdUnlock 
	{
		get
		{
			return _rightAdUnlock;
		}
		private set
		{
			_rightAdUnlock = value;
		}
	}

	public void Init ()
	{
		controller = GameObject.Find ("/Game").GetComponent<GameController>();
		
		charManager = controller.charManager;

		// Skips the first two children, so with six children the buttons are children 2 to 5.
		buttons = new GameObject[transform.childCount - 2];
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons [i] = transform.GetChild (i + 2).gameObject;
		}

		leftAdUnlock = transform.FindChild ("AdUnlockLeft").gameObject;
		leftAdUnlock.GetComponent<AdUnlockButton>().Init();

		rightAdUnlock = transform.FindChild ("AdUnlockRight").gameObject;
		rightAdUnlock.GetComponent<AdUnlockButton>().Init();
	}

	public void AdUnlockClicked (AdUnlockButton adUnlockButton)
	{
		if (isClickInProgress)
			return;

		// The side to unlock is chosen by the button's object name; any other name is ignored and
		// leaves the flag clear.
		if (adUnlockButton.gameObject.name == "AdUnlockLeft")
		{
			isClickInProgress = true;
			charManager.Unlock (controller.left);
		}
        else
        {
	        if (adUnlockButton.gameObject.name == "AdUnlockRight")
	        {
				isClickInProgress = true;
				charManager.Unlock (controller.right);
	        }
	        else
	        {
	        	return;
	        }
        }
	}

	public void ArrowClicked (ArrowButton arButton)
	{
		if (isClickInProgress)
			return;

		// Set before the switch, so even an undefined arrow blocks later clicks until ClickEnded.
		isClickInProgress = true;

		ARROW clickedArrow = arButton.arrow;
		switch (clickedArrow)
		{
			case ARROW.leftBot:
				charManager.SetNextLeft ();
				break;
			case ARROW.leftTop:
				charManager.SetPreviousLeft ();
				break;
			case ARROW.rightBot:
				charManager.SetNextRight ();
				break;
			case ARROW.rightTop:
				charManager.SetPreviousRight ();
				break;
			default:
				break;
		}
	}

	public void ClickEnded ()
	{
		isClickInProgress = false;
	}

	public void ShowButtons (bool show)
	{
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons [i].SetActive (show);
		}
	}

	public void HideAdUnlockButtons ()
	{
		leftAdUnlock.gameObject.SetActive (false);
		rightAdUnlock.gameObject.SetActive (false);
	}
}
