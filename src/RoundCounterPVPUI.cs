/*
 * Tracks rounds won by each side with three star objects, shows fixed fighter names, and displays
 * the winner text with fireworks. Each side's Add call lights the first unlit star, at most once
 * per round until SetReadyForNewStar clears the guard. It sets the game over flag when the last
 * star is lit. Star counts are read back by counting the active stars. Init must run before any
 * other call.
 */
using UnityEngine;
using TMPro;

public class RoundCounterPVPUI : MonoBehaviour 
{
	private const string WIN_PVP = "WINNER";
	private const string WIN_PVE = "You the Champ";

	private GameObject leftUI;
	private TextMeshProUGUI leftName;

	private GameObject rightUI;
	private TextMeshProUGUI rightName;

	/// <summary>
	/// Three slots per side, so each StarsUI object must hold at most three children, since Init
	/// copies one child into each slot.
	/// </summary>
	private GameObject[] leftStars = new GameObject[3];
	private GameObject[] rightStars = new GameObject[3];

	/// <summary>
	/// Guards against a second star in the same round; one flag is shared by both sides.
	/// </summary>
	private bool isStarAddedThisRound;

	private GameController controller;

	private GameObject winnerTextObject;

	private GameObject fireworkGameObject;

	TextMeshProUGUI winnerTextTop;
	TextMeshProUGUI winnerTextLeft;
	TextMeshProUGUI winnerTextRight;

	public void Init ()
	{
		controller = GameObject.Find ("/Game").GetComponent<GameController>();

		leftUI = transform.FindChild ("Left_UI/StarsUI").gameObject;
		for (int i = 0; i < leftUI.transform.childCount; i++)
		{
			leftStars [i] = leftUI.transform.GetChild (i).gameObject;
		}
		leftName = transform.FindChild ("Left_UI/NameUI").GetComponent <TextMeshProUGUI>();

		rightUI = transform.FindChild ("Right_UI/StarsUI").gameObject;
		for (int i = 0; i < rightUI.transform.childCount; i++)
		{
			rightStars [i] = rightUI.transform.GetChild (i).gameObject;
		}

		rightName = transform.FindChild ("Right_UI/NameUI").GetComponent <TextMeshProUGUI>();

		winnerTextObject = transform.FindChild ("WinnerText").gameObject;
		winnerTextTop = winnerTextObject.GetComponent <TextMeshProUGUI>();
		winnerTextLeft = winnerTextObject.transform.FindChild ("Winner_Text_Left").GetComponent <TextMeshProUGUI>();
		winnerTextRight = winnerTextObject.transform.FindChild ("Winner_Text_Right").GetComponent <TextMeshProUGUI>();
		// Firework sits under the game controller, not under this UI.
		fireworkGameObject = controller.transform.FindChild ("Firework").gameObject;

		SetTextNames ();
	}

	public void SetTextNames ()
	{
		leftName.text = "Cannon";
		rightName.text = "Bron";
	}

	public void ShowWinnerText (bool show)
	{
		if (show)
		{
			SetTextByGameMode ();
		}
		// Text is set only when showing, so hiding leaves the old text in place.
		winnerTextObject.SetActive (show);
		
		fireworkGameObject.SetActive (show);
	}

	public void TurnOffLeftStars ()
	{
		for (int i = 0; i < leftStars.Length; i++)
		{
			leftStars [i].SetActive (false);
		}
	}

	public void TurnOffRightStars ()
	{
		for (int i = 0; i < rightStars.Length; i++)
		{
			rightStars [i].SetActive (false);
		}
	}
	
	public void AddStarLeft ()
	{
		if (isStarAddedThisRound)
			return;

		isStarAddedThisRound = true;

		int i = 0;
		for (i = 0; i < leftStars.Length; i++)
		{
			if (!leftStars [i].activeSelf)
			{
				leftStars [i].SetActive (true);
				break;
			}
		}
		
		// After a break, i is the slot just lit, so lighting slot 2 of 3 ends the game. If all
		// three were already lit, the loop ends with i at 3 and the flag is left unchanged, though
		// the round guard is still set.
		if (i == leftStars.Length - 1)
		{
			controller.isGameOver = true;
		}
	}

	public void AddStarRight ()
	{
		if (isStarAddedThisRound)
			return;

		isStarAddedThisRound = true;
		
		int i = 0;
		for (i = 0; i < rightStars.Length; i++)
		{
			if (!rightStars [i].activeSelf)
			{
				rightStars [i].SetActive (true);
				break;
			}
		}

		// Same rule as the left side: only lighting the last slot sets the game over flag.
		if (i == rightStars.Length - 1)
		{
			controller.isGameOver = true;
		}
	}

	public void SetReadyForNewStar ()
	{
		isStarAddedThisRound = false;
	}

	public int GetLeftStars ()
	{
		int stars = 0;
		
		for (int i = 0; i < leftStars.Length; i++)
		{
			if (leftStars [i].activeSelf)
				stars++;
		}
		
		return stars;
	}

	public int GetRightStars ()
	{
		int stars = 0;
		
		for (int i = 0; i < rightStars.Length; i++)
		{
			if (rightStars [i].activeSelf)
				stars++;
		}
		
		return stars;
	}

	public void ShowUI (bool show)
	{
		leftUI.SetActive (show);
		leftName.gameObject.SetActive (show);
		rightUI.SetActive (show);
		rightName.gameObject.SetActive (show);
	}

	private void SetTextByGameMode ()
	{
		if (controller.gameMode == GAME_MODE.PVE)
		{
			winnerTextTop.text = WIN_PVE;
			winnerTextLeft.text = WIN_PVE;
			winnerTextRight.text = WIN_PVE;
		}
		else if (controller.gameMode == GAME_MODE.PVP)
		{
			winnerTextTop.text = WIN_PVP;
			winnerTextLeft.text = WIN_PVP;
			winnerTextRight.text = WIN_PVP;
		}
	}
}
