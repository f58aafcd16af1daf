/*
 * Game over panel with a text for each side, a middle score text and the round number.
 * ShowExtraLifeButton starts a three second offer, and Update drains the button's ring. Once the
 * time is up, Update hides the button and shows the Background. Init must run first, because it
 * looks up all the text and button references.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GameOverPanel : MonoBehaviour 
{
	private TextMeshProUGUI leftTimeText;
	private TextMeshProUGUI rightTimeText;

	private TextMeshProUGUI topScore;
	
	private TextMeshProUGUI roundNumberText;

	private float timestamp;

	/// <summary>
	/// Seconds the extra life button stays up before the Background appears.
	/// </summary>
	private float extraLifeExpositionTime = 3f;
	
	private enum SHOWING { idle, showing }

	private SHOWING showing;

	private Transform extraLifeButton;

	private Image extraLifeRing;

	//==============| Init |=============
	public void Init ()
	{
		leftTimeText = transform.FindChild ("Background/TextLeft").GetComponent <TextMeshProUGUI>();
		rightTimeText = transform.FindChild ("Background/TextRight").GetComponent <TextMeshProUGUI>();
		
		topScore = transform.FindChild ("Background/TextMiddle").GetComponent <TextMeshProUGUI>();
		
		roundNumberText = transform.FindChild ("Background/GameOver/CanvasRoundText/RoundNumberText").GetComponent <TextMeshProUGUI>();

		extraLifeButton = transform.FindChild ("ExtraLifeButton");
		extraLifeRing = extraLifeButton.FindChild ("FillingRingImage").GetComponent <Image>();
	}

	//==============| Update |=============
	private void Update ()
	{
		if (showing == SHOWING.showing)
		{
			// On the frame the time runs out, hiding the button sets the state back to idle, so
			// this branch runs only once.
			if (Time.time - timestamp >= extraLifeExpositionTime)
			{
				ShowExtraLifeButton (false);
				Show (true);
			}
			else
			{
				// The ring empties linearly: 1.5 s into a 3 s window gives 1 - 1.5 / 3 = 0.5.
				extraLifeRing.fillAmount = 1f - (Time.time - timestamp) / extraLifeExpositionTime;
			}
		}
	}

	//==============| ClearText |=============
	public void ClearText ()
	{
		leftTimeText.text = string.Empty;
		rightTimeText.text = string.Empty;
		
		topScore.text = string.Empty;
		
		roundNumberText.text = string.Empty;
	}
	
	//==============| SetRoundNumberText |=============
	public void SetRoundNumberText (int number)
	{
		roundNumberText.text = number.ToString ();
	}

	//==============| SetFighterText |=============
	public void SetFighterText (Character fighter, string text)
	{
		if (fighter.placement == PLACEMENT.left)
		{
			leftTimeText.text = text;
		}
		else if (fighter.placement == PLACEMENT.right)
		{
			rightTimeText.text = text;
		}
	}

	//==============| GetFighterText |=============
	public string GetFighterText (Character fighter)
	{
		if (fighter.placement == PLACEMENT.left)
		{
			return leftTimeText.text;
		}
		else if (fighter.placement == PLACEMENT.right)
		{
			return rightTimeText.text;
		}
		else
		{
			// Placements other than left or right have no text.
			return null;
		}
	}
	
	//==============| SetMiddleText |=============
	public void SetMiddleText (string s)
	{
		topScore.text = s;
	}

	//==============| GetMiddleText |=============
	public string GetMiddleText ()
	{
		return topScore.text;
	}
	
	//==============| Show |=============
	public void Show (bool show)
	{
		// Looked up by name on every call, so this works without Init.
		transform.FindChild ("Background").gameObject.SetActive (show);
	}

	//==============| ShowExtraLifeButton |=============
	public void ShowExtraLifeButton (bool show)
	{
		extraLifeButton.gameObject.SetActive (show);

		if (show)
		{
			timestamp = Time.time;
			showing = SHOWING.showing;

			extraLifeRing.fillAmount = 1f;
		}
		else
		{
			showing = SHOWING.idle;
			// Update skips the countdown while idle, so this value is not read until the button is
			// shown again.
			timestamp = -1f;
		}
	}
}
