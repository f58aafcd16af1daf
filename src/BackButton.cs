/*
 * Back button handler that shows an interstitial ad, then returns the game to the main menu phase.
 */
using UnityEngine;

public class BackButton : MonoBehaviour 
{
	private GameController controller;

	// Use this for initialization
	void Start () 
	{
		controller = GameObject.Find ("/Game").GetComponent<GameController>();
	}

	//==============| OnClick |=============
	public void OnClick ()
	{
		Singleton<Advertisement>.Instance.ShowAdInterstitial ();

		controller.StartMainMenuPhase ();
	}
}
