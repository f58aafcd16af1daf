/*
 * Clicking starts the match preparations in player versus player mode.
 */
using UnityEngine;

public class PlayVsButton : MonoBehaviour
{
	GameController controller;
	
	// Use this for initialization
	void Start ()
	{
		controller = GameObject.Find ("/Game").GetComponent<GameController>();
	}
	
	public void OnClick ()
	{
		controller.StartPrepairations(GAME_MODE.PVP);
	}
}
